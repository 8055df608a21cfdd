/*
 * On entering the trigger, shows a blocking message box, clears the failure flag in
 * end.currentSave, saves and loads MainMenu.
 */
using System.Windows.Forms;
using UnityEngine;
using UnityEngine.SceneManagement;

public class YouDoNotBelongHere : MonoBehaviour
{
    public ImLazySoImGivingTheSecretSceneAFaderScript end;

    private void OnTriggerEnter()
    {
        System.Windows.Forms.MessageBox.Show("Taldi's Hardware Store has resumed operations! Thank you for your patience", "superfuckingmario.com says:", MessageBoxButtons.OK, MessageBoxIcon.Information);
        end.currentSave.Data.failure = false;
        // Saved before the scene load, so the cleared flag is kept.
        end.currentSave.Save("Save", true);
        SceneManager.LoadScene("MainMenu");
    }
}
