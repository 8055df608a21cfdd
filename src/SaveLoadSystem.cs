/*
 * Saves, loads and deletes the shared PlayerData on disk, one file per slot under
 * persistentDataPath. The file name is the base name plus the "SelectedFile" preference, for
 * example "Save2". PlayerPrefs.GetInt returns 0 when that preference is unset, which gives
 * "Save0". Text is JSON with every character shifted by the product name's length and then written
 * as UTF-8. Awake loads the currently selected slot as soon as the singleton wakes.
 */
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Android;

public class SaveLoadSystem : Singleton<SaveLoadSystem>
{
    public PlayerData Data = new PlayerData();
    void Awake()
    {
        base.Awake();
        Load();
    }

    [ContextMenu("ContextSave")]
    public void ContextSave()
    {
        Save();
    }


    public void Save(string name = "Save", bool useSelectedFile = true)
    {
        string path = Application.persistentDataPath + "/" + name;

        if (useSelectedFile)
        {
            path += PlayerPrefs.GetInt("SelectedFile").ToString();
        }

        string json = JsonUtility.ToJson(Data);

        byte[] bytes = Encoding.UTF8.GetBytes(Encrypt(json));
        File.WriteAllBytes(path, bytes);
    }

    [ContextMenu("Load", true)]
    public void Load(string name = "Save", bool useSelectedFile = true)
    {
        string path = Application.persistentDataPath + "/" + name;

        if (useSelectedFile)
        {
            path += PlayerPrefs.GetInt("SelectedFile").ToString();
        }

        if (File.Exists(path))
        {
            byte[] bytes = File.ReadAllBytes(path);

            // Decoding runs in the reverse order of Save: UTF-8 bytes to text, then the shift is
            // undone, then the JSON is parsed.
            Data = JsonUtility.FromJson<PlayerData>(Decrypt(Encoding.UTF8.GetString(bytes)));
        }
        else
        {
            Debug.Log("shit dont be there");
            // A missing file yields default data, so callers always get a non-null Data after
            // Load.
            Data = new PlayerData();
        }
    }

    public void Delete()
    {
        // Always uses the "Save" prefix with the selected slot, whatever name Save or Load were
        // given.
        string path = Application.persistentDataPath + "/Save" + PlayerPrefs.GetInt("SelectedFile").ToString();

        if (File.Exists(path))
        {
            File.Delete(path);
        }
        else
        {
            Debug.Log("Save not found");
        }
    }

    string Encrypt(string thing)
    {
        string encryptedFile = "";
        // The offset is the product name's length. With a 10-character name, 'a' (97) becomes 'k'
        // (107), and Decrypt subtracts the same amount. A file is read back correctly only under a
        // product name of the same length.
        int time = Application.productName.Length;

        foreach (char c in thing.ToCharArray())
        {
            encryptedFile += (char)(c + time);
        }
        return encryptedFile;
    }

    string Decrypt(string thing)
    {
        string decryptedFile = "";
        int time = Application.productName.Length;

        foreach (char c in thing.ToCharArray())
        {
            decryptedFile += (char)(c - time);
        }
        return decryptedFile;
    }
}
