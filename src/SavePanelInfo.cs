/*
 * Shows one save slot's state on the select screen. It shows the stored name and "Play" with a
 * delete button when the slot's file exists and data was passed. Otherwise it shows "Empty" and
 * "Create".
 */
using UnityEngine;
using TMPro;
using System.IO;
using UnityEngine.SceneManagement;

public class SavePanelInfo : MonoBehaviour
{
    public PlayerData saveData;

    [Header("Save Identifier")]
    public TextMeshProUGUI saveName;
    public int fileID;

    [Header("Progress")]
    public TextMeshProUGUI TimeText;
    public TextMeshProUGUI LV;

    [Header("Misc")]
    public TMP_Text playButton;
    public GameObject deleteButton;

    public void UpdateFile(PlayerData data)
    {
        saveData = data;
        // Both checks must pass. DeleteSaveFile passes null, so the panel shows empty even if a
        // file of that name still exists.
        bool isFile = File.Exists(Application.persistentDataPath + "/Save"+(fileID + 1).ToString()) && saveData != null;

        saveName.text = isFile ? saveData.name : "Empty";
        playButton.text = isFile ? "Play" : "Create";
        deleteButton.SetActive(isFile);
    }
}
