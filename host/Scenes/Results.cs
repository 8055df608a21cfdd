// The end screen after a won or ended run: "You won", the endless score (shown in endless mode only) and the attempts
// counter, whose rise the screen's clip sends; after 1.6 s it goes back to MainMenu.
using UnityEngine;

public static partial class Scenes
{
    static void Results()
    {
        Camera();
        var canvas = Ui("Results Canvas", null, 960, 540);
        Text("You Won", canvas.transform, "YOU WON!", 960, 800);
        canvas.AddComponent<YouWonScript>();
        var score = Ui("Score", canvas.transform, 960, 540);
        score.SetActive(false);
        Add<ScoreScript>(canvas, s => { s.scoreText = score; s.text = Text("Score Text", score.transform, "", 960, 540); });
        var attempts = Ui("Attempts", canvas.transform, 960, 300);
        Text("Attempts Text", attempts.transform, "Attempts", 960, 300);
        attempts.AddComponent<AttemptsCounter>();
        // the screen's clip (plain timing): the counter rises 0.3 s in
        var anim = attempts.AddComponent<Animator>();
        anim.AddClip("Results", 1.6f, new AnimationEvent(0.3f, "AttemptsRise"));
        anim.Play("Results");
    }
}
