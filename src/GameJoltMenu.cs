/*
 * Shows the Game Jolt sign-in state and turns a single button into either a log-in or a log-out
 * action. CheckLogIn runs when the menu is enabled and after each sign-in or sign-out. It refills
 * the name, status text and avatar, then rewires the button. LogIn builds a user from the name and
 * token fields and signs in. LogOut signs out the current user.
 */
using UnityEngine;
using GameJolt.API;
using GameJolt.API.Objects;
using GameJolt.API.Core;
using TMPro;
using UnityEngine.UI;
public class GameJoltMenu : MonoBehaviour
{

    public TMP_Text NameTxt;
    public TMP_Text LoggedInTxt;
    public TMP_InputField NameField;
    public TMP_InputField TokenField;
    public Image ProfilePic;
    public Sprite BlankPfp;
    
    
    [Header("Button Stuff")]
    public AudioSource Aud;
    public AudioClip TF2ButtonClick;
    public TMP_Text LogInButtonText;
    public Button LogInButton;


    void OnEnable()
    {
        CheckLogIn();
    }

    public void CheckLogIn()
    {
        if (MonoSingleton<GameJoltAPI>.Instance.HasSignedInUser == true)
        {
            NameTxt.text = MonoSingleton<GameJoltAPI>.Instance.CurrentUser.DeveloperName;
            LoggedInTxt.text = "Logged In";
            LoggedInTxt.color = Color.green;
            // The avatar downloads asynchronously and replaces the picture only on success. Until
            // then, the previous sprite stays in place.
            MonoSingleton<GameJoltAPI>.Instance.CurrentUser.DownloadAvatar((bool Sucess) =>
            {
                // The user has successfully defined its avatar after the download completion.
                if (Sucess == true)
                {
                    ProfilePic.sprite = MonoSingleton<GameJoltAPI>.Instance.CurrentUser.Avatar;
                }
            });
            LogInButtonText.text = "LOG OUT";
            // Listeners are cleared before one is added, so repeated CheckLogIn calls never stack
            // handlers and each click runs exactly one action.
            LogInButton.onClick.RemoveAllListeners();
            LogInButton.onClick.AddListener(() => { LogOut(); Aud.PlayOneShot(TF2ButtonClick); });
        }
        else
        {
            NameTxt.text = "Sample Text";
            LoggedInTxt.text = "Logged Out";
            LoggedInTxt.color = Color.red;
            ProfilePic.sprite = BlankPfp;
            LogInButtonText.text = "LOG IN";
            LogInButton.onClick.RemoveAllListeners();
            LogInButton.onClick.AddListener(() => { LogIn(); Aud.PlayOneShot(TF2ButtonClick); });
        }
    }

    public void LogIn()
    {
        User LogInUser = new User(NameField.text, TokenField.text);
        // CheckLogIn runs whether sign-in worked or not, so a failed attempt simply leaves the
        // logged-out view showing.
        LogInUser.SignIn(null, (bool signInSuccess) =>
        {
            CheckLogIn();
        }, true);
    }

    public void LogOut()
    {
        MonoSingleton<GameJoltAPI>.Instance.CurrentUser.SignOut();
        CheckLogIn();
    }
}
