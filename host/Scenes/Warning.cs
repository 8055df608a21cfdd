// The first scene: the warning screen. Its intro clip calls Bruh, then the script plays the voice, types the text and
// loads SaveSelect (any key skips once the intro has begun).
using GameJolt.API;
using UnityEngine;

public static partial class Scenes
{
    static void Warning()
    {
        Camera();
        // the GameJolt API prefab sits in the first scene and is kept across scenes
        Obj("GameJoltAPI").AddComponent<GameJoltAPI>();
        var canvas = Ui("Warning Canvas");
        Text("Warning Title", canvas.transform, "WARNING", 960, 900);
        var screen = Ui("Warning Screen", canvas.transform, 960, 540);
        var anim = Add<Animator>(screen.gameObject);
        // the intro clip (plain length 1 s): Bruh fires when its fade-in ends
        anim.AddClip("Warning Intro", 1f, new AnimationEvent(1f, "Bruh"));
        anim.Play("Warning Intro");
        Add<WarningScreenScript>(screen, w =>
        {
            w.texts = new TMPro.TMP_Text[] { Text("Warning Text", screen.transform), Text("Warning Text Shadow", screen.transform, "", 963, 537) };
            w.audioSource = Audio(screen);
            w.warning = Clip("warning", 1.2f);
        });
    }
}
