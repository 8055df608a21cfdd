/*
 * Checks SaveLoadSystem slot files. Save writes the slot chosen by PlayerPrefs SelectedFile as
 * JSON with each character raised by the product name's length. Load reads it back, or resets to
 * default PlayerData when that slot's file is missing.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class SaveFileTests : TestEnv
{
    [Fact]
    public void SaveWritesShiftedJsonOfTheSelectedSlotAndLoadsItBack()
    {
        PlayerPrefs.SetInt("SelectedFile", 1);
        var save = SaveLoadSystem.Instance;
        save.Data.name = "Ann";
        save.Data.totalNotebooks = 7;
        save.Save();

        string onDisk = Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(DataDir, "Save1")));
        int shift = Application.productName.Length;
        // Lowering each character by the same length restores the JSON for comparison.
        string json = new string(onDisk.Select(c => (char)(c - shift)).ToArray());
        Assert.Equal(JsonUtility.ToJson(save.Data), json);
        Assert.Contains("\"name\":\"Ann\"", json);

        save.Data = new PlayerData();
        save.Load();
        Assert.Equal("Ann", save.Data.name);
        Assert.Equal(7, save.Data.totalNotebooks);
    }

    [Fact]
    public void MissingSlotLoadsDefaults()
    {
        PlayerPrefs.SetInt("SelectedFile", 2);
        var save = SaveLoadSystem.Instance;
        save.Data.name = "Old";
        save.Load();
        Assert.Null(save.Data.name);
        Assert.Equal(0, save.Data.totalNotebooks);
    }
}
