/// <summary>
/// Maps a category ("Items" or "Dave") and an identifier to Dave's lines of dialogue, plus a
/// matching array of integers with one entry for each line. GetDialogue and GetEmotions switch on
/// the same keys, and for every shown key the two arrays have the same length, so entry n of one
/// belongs with line n of the other. DaveShopScript.SetDialogue calls both with the same arguments
/// and gives the text to the typewriter as inputText and the integers as spriteIndex, next to
/// Dave's sprite array. An unknown item ID falls back to a generic pitch. An unknown "Dave" ID, or
/// any other type, yields empty arrays.
/// </summary>
public static class DaveDialogue
{
    public static string[] GetDialogue(string type, string ID)
    {
        // Starts empty so that an unmatched type, or an unmatched ID under "Dave" (which has no
        // default case), returns a zero-length array instead of null.
        string[] msg = new string[] { };

        // The type picks the table: "Items" holds the sales pitch for each shop item, and "Dave"
        // holds the shopkeeper's own greeting, purchase, refusal and goodbye lines. Matching is
        // exact and case-sensitive, as with any C# string switch.
        switch (type)
        {
            case "Items":
                // The ID is an item identifier; DaveShopScript.ItemClick passes its currentItem
                // here. Each pitch ends on a price question that leads into the buy/deny choice.
                // The price spoken in the text is only text: the amount actually charged is set
                // separately in ItemClick.
                switch (ID)
                {
                    // Three lines, paired with the three emotion entries for "zesty" in
                    // GetEmotions.
                    case "zesty":
                        msg = new string[] 
                        {
                            "This one, kinda stale but good.",
                            "Could give you some extra time to run.",
                            "Anyways it's 1 quarter. Got enough for it?"
                        };
                        break;
                    case "bsoda":
                        msg = new string[]
                        {
                            "This here can push your problems away!",
                            "Really simple, but really useful",
                            "All for 1 quarter. Got enough for it?"
                        };
                        break;
                    case "clock":
                        msg = new string[]
                        {
                            "This ones pretty simple.",
                            "You can probably use this to distract Taldi.",
                            "Anyways it's 1 quarter. Got enough for it?"
                        };
                        break;
                    // Four lines here, so GetEmotions must also return four entries for "safety".
                    case "safety":
                        msg = new string[]
                        {
                            "This one's pretty decent.",
                            "Pretty sharp for cutting wires.",
                            "Bet you can use it on that robot guy.",
                            "Anyways it's 1 quarter. Got enough for it?"
                        };
                        break;
                    // Four lines. GetEmotions pairs them as {2, 1, 3, 0}, so the closing price
                    // line uses index 0.
                    case "pipe":
                        msg = new string[]
                        {
                            "This one's bread and butter, but pretty useful",
                            "It's like a portable version of the balloon.",
                            "And the best thing is, you can pick it back up!",
                            "Anyways it's 2 quarters. Got enough for it?"
                        };
                        break;
                    case "shield":
                        msg = new string[]
                        {
                            "This one might be good.",
                            "Apparently it gives you some shielding on your health.",
                            "I dont got a use for it, but I know you do.",
                            "Just for 1 quarter. Got enough for it?"
                        };
                        break;
                    case "chug_jug":
                        msg = new string[]
                        {
                            "This one's one of the best.",
                            "This one gives you all the shield and health you can ask for!",
                            "Anyways it's 3 quarters. Got enough for it?"
                        };
                        break;
                    // The closing line states a trade for one quarter. The charge still comes from
                    // the item's daveShopCost in ItemClick.
                    case "fake_quarter":
                        msg = new string[]
                        {
                            "Let me let you in on a little secret",
                            "I heard the IRS guy here didn't pass his vision test",
                            "You might be able to use this to get him outta your way",
                            "How about a trade? You'll get this faker for 1 REAL quarter. Got enough for it?"
                        };
                        break;
                    case "mystery_key":
                        msg = new string[]
                        {
                            "That right there, good item I'd say.",
                            "It's a key to somewhere, but that somewhere could be cool.",
                            "Anyways it's 1 quarter. Got enough for it?"
                        };
                        break;
                    case "uber":
                        msg = new string[]
                        {
                            "This one's a favorite of mine.",
                            "This beauty can make you invincible for a bit.",
                            "Best works with something like a BSODA.",
                            "Anyways it's 3 quarters. Got enough for it?"
                        };
                        break;
                    // Five lines, the longest item pitch apart from mod_menu; its emotion array
                    // has five entries to match.
                    case "fifteen_second_energy":
                        msg = new string[]
                        {
                            "Oh hey, this thing.",
                            "It can make you bolt your way out of trouble.",
                            "Must be pretty valuable,",
                            "Considering a guy with a knife chased me down for this.",
                            "Anyway, it's 2 quarters. Got enough for it?"
                        };
                        break;
                    case "whistle":
                        msg = new string[]
                        {
                            "This here's tied to the balloon.",
                            "You can whistle him over to you to help you escape your problems",
                            "Anyways it's 1 quarter. Got enough for it?"
                        };
                        break;
                    // mod_menu is the one item priced from DaveShopScript.modMenuPrice instead of
                    // the item manager, and buying it sets a save flag instead of adding an
                    // inventory item.
                    case "mod_menu":
                        msg = new string[]
                        {
                            "Oh hey, this thing.",
                            "Most definitely my most prized possession.",
                            "It just kinda appeared on my desk a little while ago; it seems to have incredible power...",
                            "Taldi doesn't seem exactly uh... happy that I have this item...",
                            "But hey, I have no use for it. So might as well make a profit, eh?",
                            "Anyways its 6 quarters, ya got enough?"
                        };
                        break;
                    // Any item ID not listed above still gets a three-line pitch, so clicking an
                    // unlisted item never produces an empty dialogue.
                    default:
                        msg = new string[]
                        {
                            "That.. uh... I dunno what this is.",
                            "I don't got a thing for this items id.",
                            "Want it through? Free of charge."
                        };
                        break;
                }
                break;
            case "Dave":
                // These IDs are used by DaveShopScript: Buy chooses "purchase", "notEnough" or
                // "stop", and Leave chooses "bye" or "byeModMenu". There is no default case, so
                // any other ID leaves msg empty.
                switch (ID)
                {
                    case "heya":
                        msg = new string[]
                        {
                            "Yoo. What's up?",
                            "The name's Dave.",
                            "Welcome to my store thing.",
                            "Found some stuff, so y'know.",
                            "Dude's gotta make it by."
                        };
                        break;
                    // Shown after a successful Buy, once the quarters have been drained and the
                    // item granted.
                    case "purchase":
                        msg = new string[]
                        {
                            "Thank you for keeping me afloat."
                        };
                        break;
                    // Shown when Buy finds fewer quarters than the price, until the annoyance
                    // counter reaches five.
                    case "notEnough":
                        msg = new string[]
                        {
                            "Nope, can't afford that."
                        };
                        break;
                    // Replaces "notEnough" from the fifth unaffordable purchase attempt onward,
                    // until Deny resets the counter.
                    case "stop":
                        msg = new string[]
                        {
                            "Stop it."
                        };
                        break;
                    case "bye":
                        msg = new string[]
                        {
                            "See ya."
                        };
                        break;
                    // Leave uses this instead of "bye" only when modMenuYoink is set by buying
                    // mod_menu. Leave clears that flag, so this speech plays once per purchase.
                    case "byeModMenu":
                        msg = new string[]
                        {
                            "Oh yeah, by the way..",
                            "There was a note attached to that item when it appeared in my shop.",
                            "It said something about...",
                            "Clicking... TAB's..?",
                            "I have no clue what a TAB is but,",
                            "I'm sure you'll figure it out.",
                            "Anyways see ya."
                        };
                        break;
                }
                break;
        }

        // Each call builds a new array, so callers may keep or change the result without affecting
        // later calls.
        return msg;
    }

    /// <summary>
    /// Mirrors GetDialogue key for key and returns one integer for each line of the matching
    /// dialogue. For example "heya" has five lines and {0, 0, 0, 0, 2}, so only the last line uses
    /// index 2. If a line is added to or removed from one method, the same key in the other must
    /// change too, or the two arrays stop lining up.
    /// </summary>
    public static int[] GetEmotions(string type, string ID)
    {
        // Empty by default, so unknown keys give a zero-length array, the same as GetDialogue.
        int[] msg = new int[] { };

        switch (type)
        {
            case "Items":
                switch (ID)
                {
                    case "zesty":
                        msg = new int[] { 1, 0, 0 };
                        break;
                    case "bsoda":
                        msg = new int[] { 2, 0, 0 };
                        break;
                    case "clock":
                        msg = new int[] { 0, 1, 0 };
                        break;
                    case "safety":
                        msg = new int[] { 0, 1, 2, 0 };
                        break;
                    case "pipe":
                        msg = new int[] { 2, 1, 3, 0 };
                        break;
                    case "shield":
                        msg = new int[] { 0, 1, 2, 0 };
                        break;
                    case "chug_jug":
                        msg = new int[] { 2, 3, 0 };
                        break;
                    case "fake_quarter":
                        msg = new int[] { 1, 0, 2, 0 };
                        break;
                    case "mystery_key":
                        msg = new int[] { 0, 1, 0 };
                        break;
                    case "uber":
                        msg = new int[] { 1, 0, 1, 0 };
                        break;
                    case "fifteen_second_energy":
                        msg = new int[] { 1, 2, 1, 3, 0 };
                        break;
                    case "whistle":
                        msg = new int[] { 0, 1, 0 };
                        break;
                    case "mod_menu":
                        msg = new int[] { 1, 0, 0, 3, 2, 0 };
                        break;
                    // Three entries to match the three-line fallback pitch that GetDialogue
                    // returns for unknown items.
                    default:
                        msg = new int[] { 0, 1, 0 };
                        break;
                }
                break;
            case "Dave":
                // Single-line replies get a single index. The same keys as GetDialogue's "Dave"
                // table, again with no default case.
                switch (ID)
                {
                    case "heya":
                        msg = new int[] { 0, 0, 0, 0, 2 };
                        break;
                    case "purchase":
                        msg = new int[] { 0 };
                        break;
                    case "notEnough":
                        msg = new int[] { 0 };
                        break;
                    case "stop":
                        // The one "stop" line uses index 3 instead of the neutral 0 used by the
                        // other one-line replies.
                        msg = new int[] { 3 };
                        break;
                    case "bye":
                        msg = new int[] { 0 };
                        break;
                    case "byeModMenu":
                        // Seven entries for the seven lines of "byeModMenu"; only the second and
                        // sixth lines differ from 0.
                        msg = new int[] { 0, 1, 0, 0, 0, 2, 0 };
                        break;
                }
                break;
        }

        // Arrays from both methods are used as-is by SetDialogue. Each index must be valid for the
        // sprite array the shop supplies.
        return msg;
    }
}
