/*
 * Runs the arithmetic round: OnGameStart clears and focuses the input field, then writes a
 * single-digit sum or difference into questionText[0] or, in an impossible round, long decimal
 * expressions into questionText[0] to [2]. The answer is judged once by CheckAnswer, which Enter
 * triggers early and OnGameEnd triggers otherwise; hasAnswered makes the later call a no-op.
 * Judging compares the typed text with answer.ToString(), so it is a string match rather than a
 * numeric one.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class MathMicroGame : MicroGameBase
{
    public TMP_Text[] questionText;
    public Image result;
    public Sprite[] resultSprites;
    public int answer;
    public bool hasAnswered;
    public TMP_InputField playerAnswer;
    public override void OnGameStart()
    {
        playerAnswer.text = String.Empty;
        hasAnswered = false;
        playerAnswer.ActivateInputField();
        if (impossible)
        {
            GenerateImpossibleQuestion();
        }
        else
        {
            // Integer Range excludes the upper bound, so operands are 0 to 8 and a difference can
            // be negative, for example 3 - 7 gives -4, which must be typed with its minus sign.
            int x = UnityEngine.Random.Range(0, 9);
            int y = UnityEngine.Random.Range(0, 9);

            bool answerType = (UnityEngine.Random.Range(0, 2) == 1);

            if (answerType)
            {
                answer = x + y;
                questionText[0].text ="SOLVE MATH Q3:" + "\n\n"+ x + "+" + y + "=?";
            }
                
            else
            {
                answer = x - y;
                questionText[0].text ="SOLVE MATH Q3:" + "\n\n"+ x + "-" + y + "=?";
            }
        }
    }

    public override void OnGameEnd()
    {
        CheckAnswer();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (!hasAnswered)
            {
                CheckAnswer();
            }
        }
    }

    public void CheckAnswer()
    {
        if(hasAnswered)
            return;

        // Exact string match, so " 4" or "04" fail where "4" passes, and an impossible round
        // always fails here.
        if(playerAnswer.text==answer.ToString() && !impossible)
        {
            Debug.Log("correct");
            result.sprite = resultSprites[0];
            CompleteGame();
        }
        else
        {
            result.sprite = resultSprites[1];
            FailGame();
        }
        Debug.Log("player answer: "+playerAnswer.text);
        Debug.Log("true answer: " + answer.ToString()); 
        Debug.Log("is same?: "+(playerAnswer.text == answer.ToString()));

        // Clearing and deactivating the field, then setting hasAnswered, stops later Enter presses
        // and the OnGameEnd call from judging again.
        playerAnswer.text = "";
        playerAnswer.DeactivateInputField();
        hasAnswered = true;
    }

    public void GenerateImpossibleQuestion()
    {
        float x = (UnityEngine.Random.Range(1f,9999f));
        float y = (UnityEngine.Random.Range(1f,9999f));
        float z = (UnityEngine.Random.Range(1f,9999f));

        // Range(0, 1) with integers returns only 0, so the first expression form is the one
        // written; the same holds for the two draws below.
        int questionType = Mathf.RoundToInt(UnityEngine.Random.Range(0, 1));
        if(questionType == 0)
        {
            questionText[0].text = "SOLVE MATH Q3:" + "\n\n"  + x + "+(" + y + "X" + z + "=";
        }
        else if(questionType == 1)
        {
            questionText[0].text = "SOLVE MATH Q3:" + "\n\n"  + x + "/" + y + ")+" + z + "=";
        }


         x = (UnityEngine.Random.Range(1f,9999f));
         y = (UnityEngine.Random.Range(1f,9999f));
         z = (UnityEngine.Random.Range(1f,9999f));

        questionType = Mathf.RoundToInt(UnityEngine.Random.Range(0, 1));
        if(questionType == 0)
        {
            questionText[1].text = "SOLVE MATH Q3:" + "\n"  + x + "+(" + y + "X" + z + "=";
        }
        else if(questionType == 1)
        {
            questionText[1].text = "SOLVE MATH Q3:" + "\n"  + x + "/" + y + ")+" + z + "=";
        }


         x = (UnityEngine.Random.Range(1f,9999f));
         y = (UnityEngine.Random.Range(1f,9999f));
         z = (UnityEngine.Random.Range(1f,9999f));

        questionType = Mathf.RoundToInt(UnityEngine.Random.Range(0, 1));
        if(questionType == 0)
        {
            questionText[2].text = "SOLVE MATH Q3:" + "\n"  + x + "+(" + y + "X" + z + "=";
        }
        else if(questionType == 1)
        {
            questionText[2].text = "SOLVE MATH Q3:" + "\n"  + x + "/" + y + ")+" + z + "=";
        }
    }
    /// <summary>
    /// Judges the current text without the hasAnswered or impossible checks of CheckAnswer;
    /// CompleteGame still ignores an impossible round.
    /// </summary>
    public void updateState()
    {
        if(playerAnswer.text==answer.ToString())
        {
            CompleteGame();
        }
         else
        {
            FailGame();
        }
    }
}
