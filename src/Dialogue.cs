/*
 * Static lookup that returns the text lines for a dialogue group and key; each array element
 * becomes one entry of a typewriter's inputText. An unknown group or key gives an empty array, not
 * null. Every call also rebuilds a yellow-to-white gradient held in a static field.
 */
using UnityEngine;

public static class Dialogue
{

    private static Gradient yellowHighlight;

    /// <summary>
    /// Both alpha keys are 1, so the gradient is fully opaque; the colour runs from yellow at 0 to
    /// white at one third and stays white after that.
    /// </summary>
    private static void GetGradients()
    {
        yellowHighlight = new Gradient();
        var alpha = new GradientAlphaKey[2];
        alpha[0] = new GradientAlphaKey(1.0f, 1.0f);
        alpha[1] = new GradientAlphaKey(1.0f, 1.0f);
        var color = new GradientColorKey[2];
        color[0] = new GradientColorKey(Color.yellow, 0.0f);
        color[1] = new GradientColorKey(Color.white, 0.33333333f);
        yellowHighlight.SetKeys(color, alpha);
    }
    
    public static string[] GetDialogue(string type, string ID)
    {
        // Runs on every lookup, so the gradient object is replaced on each call.
        GetGradients();
        
        // Default result for any unmatched group or key, e.g. the "-1" key the item code produces
        // when a name is missing from itemDatabase.
        string[] line = new string[] { };
        switch (type)
        {
            case "Test":
            {
                switch (ID)
                    {
                        case "flavor":
                            // The newline followed by two spaces keeps a wrapped line aligned
                            // under the text after the asterisk.
                            line = new string[] { "* You can feel the air fill with\n  dollar signs."};
                            break;
                        case "interactable":
                            // The gradient markup is kept in the string for the text component to
                            // interpret.
                            line = new string[] { "* Even with the gun, you feel\n  considerably weak.", "* Perhaps try <gradient=\"yellowHighlight\">ACTing</gradient> instead?"};
                            break;
                    }
                    break;
            }
            // Keys are itemDatabase positions as strings, so reordering that list changes which
            // line each item shows.
            case "Items":
            {
                switch (ID)
                {
                    case "0":
                        line = new string[] { "* You ate the Zesty Bar!\n* 60 HP Restored!" };
                        break;
                    case "1":
                        line = new string[] { "* You wore the lock!\n* Protected from attacks!" };
                        break;
                    case "2":
                        line = new string[] { "* You whistled for Mario!\n* ...\n* 30 TP Gained instead!" };
                        break;
                    case "3":
                        line = new string[] { "* You drank the BSODA!\n* 35 SH Gained!" };
                        break;
                    case "4":
                        line = new string[] { "* You held out the tape!\n* ...Nothing happened." };
                        break;
                    case "5":
                        line = new string[] { "* You used the Alarm Clock!\n* Mr. Beast will take damage in 3 turns!" };
                        break;
                    case "6":
                        line = new string[] { "* You... drank the WD-NoSquee...\n* 20 SH gained..?" };
                        break;
                    case "7":
                        line = new string[] { "* You ate the Shuriken..?\n* ...\n* ATK Rose!" };
                        break;
                }
                break;
            }
            // Selected when the controller passes enemy.ID as the group, so that ID must match
            // this label exactly.
            case "MrBeast":
            {
                switch (ID)
                {
                    case "beastCheck":
                        line = new string[] { "* MR. BEAST - ATK 20 DEF 20\n* A Youtuber who lost it all.\n* In desperate need for views." };
                        break;
                    case "beastStartingText":
                        line = new string[] { $"* It's time to go beast mode." };
                        break;
                    case "beastDiscuss":
                        line = new string[] { "* You talk to Mr. Beast about the\n  YouTube algorithm.", "* As usual, you two get invested." };
                        break;
                    case "beastMemories":
                        line = new string[] { "* You talk to Mr. Beast about the\n* memories you two had\n* long ago.", "* Seems like he's resonating as well."};
                        break;
                    case "beastables":
                        line = new string[] { "* Mr. Beast gave you some crumbs of Feastables.\n* You healed 10 HP!" };
                        break;
                    case "beastSpared":
                        line = new string[] { "* You spared Mr. Beast!", "* ...", "* Nothing happened." };
                        break;
                }

                break;
            }
            // Used for the speech bubble shown after FIGHT and DEFEND.
            case "BeastBubble":
            {
                switch (ID)
                {
                    case "Testicle":
                        line = new string[] { "Your life is a bad intro."};
                        break;
                }
                    
                    break;
            }
        }
        return line;
    }
}
