// The save slot screen: three panels (Play N / Delete N), the name prompt of a new slot, and the Discord presence,
// which is created here and kept for the session.
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Scenes
{
    static void SaveSelect()
    {
        Camera();
        Obj("EventSystem").AddComponent<EventSystem>();
        Obj("DiscordRPC").AddComponent<DiscordRPCManager>();
        var canvas = Ui("Save Select Canvas");
        Text("Title", canvas.transform, "Select a save", 960, 1000);
        var manager = Add<SaveFileManager>(canvas);
        manager.panels = new SavePanelInfo[3];
        for (int i = 0; i < 3; i++)
        {
            int id = i;
            string n = " " + (i + 1);
            var panel = Ui("Save" + n, canvas.transform, 480 + 480 * i, 540);
            manager.panels[i] = Add<SavePanelInfo>(panel, p =>
            {
                p.fileID = id;
                p.saveName = Text("Save Name" + n, panel.transform, "", 480 + 480 * id, 700);
                p.TimeText = Text("Time" + n, panel.transform, "", 480 + 480 * id, 640);
                p.LV = Text("LV" + n, panel.transform, "", 480 + 480 * id, 600);
                p.playButton = Button("Play" + n, panel.transform, () => manager.OpenSaveFile(id), "", 480 + 480 * id, 450).Label();
                p.deleteButton = Button("Delete" + n, panel.transform, () => manager.DeleteSaveFile(id), "Delete", 480 + 480 * id, 380).gameObject;
            });
        }
        // the prompt for a new slot's name: Confirm (or Enter in the field) creates the save and closes the prompt
        manager.namePrompt = Wired("Name Prompt", canvas.transform, prompt =>
        {
            Text("Name Prompt Title", prompt.transform, "Enter a name", 960, 640);
            manager.nameField = Field("Name Field", prompt.transform, 960, 560);
            void Confirm() { manager.SetData(); prompt.SetActive(false); }
            manager.nameField.onSubmit.AddListener(_ => Confirm());
            Button("Confirm", prompt.transform, Confirm, "OK", 900, 480);
            Button("Cancel", prompt.transform, () => prompt.SetActive(false), "Cancel", 1020, 480);
        }, false);
    }

    // a button's label text (the child the Button helper makes)
    static TMPro.TMP_Text Label(this UnityEngine.UI.Button b) => b.transform.GetChild(0).GetComponent<TMPro.TMP_Text>();
}
