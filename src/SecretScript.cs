/*
 * Loads the scene named Secret when LoadScene is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SecretScript : MonoBehaviour
{
    public void LoadScene()
    {
        SceneManager.LoadScene("Secret");
    }
}
