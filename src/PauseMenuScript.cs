/*
 * Drives the pause screen: each time it is enabled it slides its panels in, picks a random tip and
 * character animation, and shows notebook progress. The buttons forward to GameControllerScript to
 * unpause, restart, restart from a checkpoint or exit. CheckRestart asks for confirmation first
 * while the chaser's boss fight is active. Harry mode replaces the tip with an ellipsis and hides
 * the character.
 */
using System;
using DG.Tweening;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = System.Random;

public class PauseMenuScript : MonoBehaviour
{
    public string[] Tips;

    public TMP_Text TipText;
    public TMP_Text ModeText;
    public TMP_Text PercentText;
    public Slider PercentSlider;
    public GameControllerScript gc;
    public string[] AnimationNames;
    public Animator CharacterAnimator;
    public GameObject NormalMenu;
    public GameObject AreYouSure;
    public RectTransform Ropes;
    public RectTransform RightSide;

    private void Start()
    {
        // If gc is null, the mode part is empty and the label reads "( mode)".
        ModeText.text = ("(" + this.gc?.mode) + " mode)";
    }

    private void OnEnable()
    {
        PauseAnimation();
        TipTextRandomize();
        PercentCheck();
        RandomizeCharacter();
    }

    public void PauseAnimation()
    {
        this.RightSide.anchoredPosition = new Vector2(400f, 0f);
        this.Ropes.anchoredPosition = new Vector2(75f, 500f);
        // Both tweens use independent update, so they play even when Time.timeScale is zero.
        this.RightSide.DOAnchorPosX(0f, 0.5f, false).SetEase(Ease.OutQuint).SetUpdate(UpdateType.Normal, true);
        this.Ropes.DOAnchorPosY(50f, 0.5f, false).SetEase(Ease.OutBack).SetUpdate(UpdateType.Normal, true);
    }

    public void TipTextRandomize()
    {
        // Integer Random.Range excludes its upper bound, so any index it returns is valid for a
        // non-empty array.
        this.TipText.text = this.Tips[UnityEngine.Random.Range(0, this.Tips.Length)];
        if (this.gc?.mode == "harry")
        {
            this.TipText.text = "...";
        }
    }

    public void PercentCheck()
    {
        // Ten notebooks count as full: with 4 notebooks num is 0.4, the slider sits at 40% of its
        // max and the text reads 40%.
        float num = (float)this.gc.notebooks / 10f;
        this.PercentSlider.value = num * this.PercentSlider.maxValue;
        this.PercentText.text = string.Format("{0}%", num * 100f);
    }

    public void RandomizeCharacter()
    {
        if (this.gc?.mode == "harry")
        {
            // The animator's object is hidden, but a random animation is still chosen below.
            this.CharacterAnimator?.gameObject.SetActive(false);
        }

        int num = UnityEngine.Random.Range(0, this.AnimationNames.Length);
        this.CharacterAnimator?.Play(this.AnimationNames[num]);
    }

    private void Update()
    {
        // usingJoystick always returns false, so this branch does not run and Update unlocks the
        // mouse whenever gc reports it locked.
        if (this.usingJoystick & EventSystem.current.currentSelectedGameObject == null && !this.gc.mouseLocked)
        {
            this.gc.LockMouse();
            return;
        }
        if (!this.usingJoystick && this.gc.mouseLocked)
        {
            this.gc.UnlockMouse();
        }
    }

    private bool usingJoystick => false;

    public void Unpause()
    {
        this.gc.UnpauseGame();
    }

    public void Restart()
    {
        this.gc.RestartGameGame();
    }

    public void RestartCheckpoint()
    {
        this.gc.ResetHarryBattle();
    }

    public void CheckRestart()
    {
        // A live boss fight swaps the normal menu for a confirmation panel instead of restarting
        // at once.
        if (this.gc.chaserHarry != null && gc.chaserHarry.bossActive)
        {
            this.NormalMenu.SetActive(false);
            this.AreYouSure.SetActive(true);
        }
        else
        {
            Restart();
        }
    }

    public void Quit()
    {
        this.gc.ExitGame();
    }
}
