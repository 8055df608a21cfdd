// The School scene: the run's core (game controller, player, HUD, notebooks, exits, doors, the chaser), then the parts
// that the items, micro-games, world and boss builders add (each in its own file, through the partial hooks below).
using UnityEngine;

/// <summary>What the School builders share: the core objects the other parts wire to. Each part's file may add its own
/// fields in its own `partial class SchoolParts`.</summary>
public partial class SchoolParts
{
    public GameControllerScript gc;
    public PlayerScript player;
    public Transform world, hud;
}

public static partial class Scenes
{
    static partial void AddItems(SchoolParts s);
    static partial void AddMicroGames(SchoolParts s);
    static partial void AddWorld(SchoolParts s);
    static partial void AddBattles(SchoolParts s);

    static void School()
    {
        var s = new SchoolParts();
        BuildSchoolCore(s);
        AddItems(s);
        AddMicroGames(s);
        AddWorld(s);
        AddBattles(s);
    }
}
