/*
 * Runs a counting round: OnGameStart turns a random number of the eight brombi into plain figures
 * and lowers brombusActive by the same amount, so it holds the count the player must reach. Each
 * Forward press feeds OnNumberChange, which adjusts count and re-judges the round. In an
 * impossible round Update also starts GetRekt once, filling the screen with copies of the first
 * brombus.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using NorroVik.Extensions.Coroutines;

public class BrombusGame : MicroGameBase
{
    public Animator[] brombi;
    public int brombusActive;
    private int brombussy;
    public TMP_Text numberText;
    public int count;
    private float failSafe;
    public GameObject suckMyNuts;
    private bool wreckt;

    public override void OnGameStart()
    {
        brombussy = UnityEngine.Random.Range(0, 8);
        brombusActive -= brombussy;
        for(int i = 0; i < 8; i++)
        {
            if(brombussy == 0) {  
                return;
            }
            bool noChance = false;
            // Rerolls until it hits a figure not yet renamed "Guy", so none is converted twice; at
            // most seven of the eight are picked, so a free one always remains.
            while(!noChance)
            {
                int n = UnityEngine.Random.Range(0, 8);
                if(brombi[n].transform.name != "Guy")
                {
                    brombi[n].transform.name = "Guy";
                    brombi[n].SetTrigger("NotBromb");
                    brombussy -= 1;
                    noChance = true;
                }
            }
        }
    }

    public void OnNumberChange(int num)
    {
        count += num;
        Debug.Log(count);
        Debug.Log(brombusActive);

        StartCoroutine(Notify(num));
        IEnumerator Notify(int number)
        {
            numberText.transform.position += new Vector3(0, 0.1f*number, 0);
            yield return new WaitForSecondsUnscaled(0.2f);
            numberText.transform.position -= new Vector3(0, 0.1f*number, 0);
        }
        numberText.text = count.ToString();
        // Judged on every press, so a wrong intermediate value fails and a later press landing on
        // brombusActive completes again.
        if (count == brombusActive && impossible == false)
        {
            CompleteGame();
        }
        else
        {
            FailGame();
        }
    }

    private IEnumerator GetRekt(int number = 99)
    {
        wreckt = true;
        while(number != 0)
        {
            GameObject temp1 =
                Instantiate(brombi[0].gameObject, new Vector3(0, 0, 0), Quaternion.identity);
            temp1.transform.SetParent(suckMyNuts.transform);
            temp1.transform.localPosition =
                new Vector3(UnityEngine.Random.Range(-300, 300), UnityEngine.Random.Range(-155, 155), 0);
            temp1.transform.localScale = new Vector3(1, 1, 1);
    
            yield return new WaitForSecondsUnscaled(0.069f);
            number -= 1;
        }
        
    }

    void Update()
    {
        if(!wreckt)
            if (impossible)
            {
                // StartCoroutine runs GetRekt up to its first yield at once, which sets wreckt, so
                // this starts only once.
                StartCoroutine(GetRekt());
            }

        if(failSafe>0f)
        failSafe -= Time.unscaledDeltaTime;

        if(Input.GetButton("Forward") && failSafe<=0f)
        {
            failSafe = 0.3f;
            OnNumberChange(Mathf.RoundToInt(Input.GetAxisRaw("Forward")));
        }
        // Releasing the axis clears the 0.3 s delay, so separate taps register immediately while a
        // held key repeats at most every 0.3 s.
        if(Input.GetAxisRaw("Forward") == 0)
        {
            failSafe = 0;
        }
    }
}
