/*
 * Drives the three-slot save select screen. LoadData reads slots 1–3 into the panels, OpenSaveFile
 * either asks for a name or loads the slot and starts the main menu, SetData creates the named
 * slot, and DeleteSaveFile removes one. SaveLoadSystem builds its path from the one-based
 * "SelectedFile" preference. Each method therefore sets that preference before calling Load, Save
 * or Delete on the shared instance.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.IO;
using UnityEngine.SceneManagement;
using Taldi.JSON;
using DG.Tweening;

public class SaveFileManager : MonoBehaviour
{   
    private List<PlayerData> saveFiles = new List<PlayerData>();
    [SerializeField] private PlayerData sd;
    public GameObject namePrompt;
    public TMP_InputField nameField;
    public bool isNaming = false;
    public int selectedID;
    public SavePanelInfo[] panels;

    void Start()
    {
        JSONData<TrophyData>.Invalidate();
        LoadData();
    }

    public void SetData()
    {
        //selectedID is referenced to SavePanel IDs
        PlayerPrefs.SetInt("SelectedFile", selectedID + 1);
        // Data is replaced before it is written, so a new slot starts from PlayerData defaults and
        // not from whatever slot was loaded last.
        Singleton<SaveLoadSystem>.Instance.Data = new PlayerData();
        SaveLoadSystem saveLoadSystem = Singleton<SaveLoadSystem>.Instance;
        saveLoadSystem.Data.name = nameField.text;
        saveLoadSystem.Data.saveDataID = selectedID;
        saveLoadSystem.Data.version = Application.version;
        saveLoadSystem.Save();
        nameField.text = "";
        // selectedID was stored by OpenSaveFile when the name prompt was shown, so the panel
        // refreshed is the one that was clicked.
        panels[selectedID].UpdateFile(saveLoadSystem.Data);
    }

    public void LoadData()
    {
        selectedID = 0;
        saveFiles.Clear();
        // Load replaces Instance.Data with a new object on each pass, so the list ends up holding
        // three separate objects, one per slot. A missing file gives a default PlayerData.
        for (int i = 0; i < 3; i++)
        {
            PlayerPrefs.SetInt("SelectedFile", i + 1);
            Singleton<SaveLoadSystem>.Instance.Load();
            saveFiles.Add(Singleton<SaveLoadSystem>.Instance.Data);
            panels[i].UpdateFile(saveFiles[i]);
        }

        // After the loop the preference is left on slot 1, matching selectedID 0.
        PlayerPrefs.SetInt("SelectedFile", selectedID + 1);
    }

    public void DeleteSaveFile(int id)
    {
        if(File.Exists(Application.persistentDataPath + "/Save"+(id + 1).ToString())){
            PlayerPrefs.SetInt("SelectedFile", id + 1);
            Singleton<SaveLoadSystem>.Instance.Delete();
        }

        panels[id].UpdateFile(null);
    }

    public void OpenSaveFile(int id)
    {
        // A missing file means an empty slot: the prompt opens and the id is remembered for
        // SetData.
        if (!File.Exists(Application.persistentDataPath + "/Save" + (id + 1).ToString()))
        {
            namePrompt.SetActive(true);
            selectedID = id;
        }
        else
        {
            PlayerPrefs.SetInt("SelectedFile", id + 1);
            Singleton<SaveLoadSystem>.Instance.Load();
            SceneManager.LoadSceneAsync("MainMenu");
        }
    }
}
