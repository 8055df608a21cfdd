/*
 * Checks NorroVik extension methods that need live scene objects, advancing simulated frames and
 * time through Engine between assertions. Each test builds its own GameObjects with At or new
 * GameObject and calls the helper under test. It then moves Engine forward with Step, one frame,
 * or Run, a span of seconds, and asserts on the result, so the order of creating, stepping and
 * checking matters. State such as Time.timeScale, held keys and registered Resources is set inside
 * the test that relies on it. Near comes from NorroVikTests through the using static directive.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NorroVik.Extensions;
using NorroVik.Extensions.Input;
using NorroVik.Extensions.Objects;
using NorroVik.Extensions.Prefabs;
using NorroVik.Extensions.Raycasting;
using NorroVik.Extensions.Rendering;
using NorroVik.Extensions.Textures;
using NorroVik.Extensions.Video;
using NorroVik.Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static NorroVikTests;

/// <summary>NorroVik's calls that run on the engine stand-in: objects, coroutines, textures, raycasts, input, video.</summary>
public class NorroVikEngineTests : TestEnv
{
    /// <summary>
    /// Empty MonoBehaviour, needed only so a component can host the delayed-callback helpers in L5.
    /// </summary>
    class Runner : MonoBehaviour { }

    /// <summary>
    /// Creates a tagged object at a world position; the raycast and trigger tests tell objects
    /// apart by these tags.
    /// </summary>
    static GameObject At(string name, Vector3 position, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        return go;
    }

    [Fact]
    public void L1_GameObjectHelpers()
    {
        // Nothing exists yet, so both finders report false and their out values are discarded.
        Assert.False(Extensions.TryFindObjectOfType<BoxCollider>(out _));
        Assert.False(Extensions.TryFindObjectsOfType<BoxCollider>(out _));
        var go = new GameObject("box");
        // A second TryAddComponent must return the existing collider instead of adding another,
        // which the next two asserts check by identity and by count.
        var box = go.TryAddComponent<BoxCollider>();
        Assert.Same(box, go.TryAddComponent<BoxCollider>());
        Assert.Single(go.GetComponents<BoxCollider>());
        Assert.True(Extensions.TryFindObjectOfType<BoxCollider>(out var found) && found == box);
        Assert.True(Extensions.TryFindObjectsOfType<BoxCollider>(out var all) && all.Length == 1);
        // SetActiveAndReturn hands back the state it just applied, so passing false yields false.
        Assert.False(go.SetActiveAndReturn(false));
        Assert.False(go.activeSelf);
        // SetActiveAll is checked on an array and then on a List holding the same two objects.
        var gos = new[] { go, new GameObject("other") };
        gos.SetActiveAll(true);
        Assert.All(gos, g => Assert.True(g.activeSelf));
        new List<GameObject>(gos).SetActiveAll(false);
        Assert.All(gos, g => Assert.False(g.activeSelf));
    }

    [Fact]
    public void L5_DelayedCallbacksOnFramesScaledAndUnscaledTime()
    {
        var r = new GameObject("runner").AddComponent<Runner>();
        var done = new List<string>();
        // Zero frames runs the callback at once, with no Engine.Step.
        r.WaitForFrames(0, () => done.Add("now"));
        Assert.Equal(new[] { "now" }, done);
        r.WaitForFrames(2, () => done.Add("2 frames"));
        r.OnFrameEnd(() => done.Add("frame end"));
        // With time scale 0 scaled time stands still, so only the unscaled and realtime waits can
        // finish during the first two Run calls.
        Time.timeScale = 0;
        r.WaitForTime(0.5f, () => done.Add("scaled"));
        r.WaitForTimeUnscaled(0.5f, () => done.Add("unscaled"));
        r.WaitForTimeRealtime(0.5f, () => done.Add("realtime"));
        // After one step the frame-end callback has fired, but the two-frame wait still needs
        // another frame.
        Engine.Step();
        Assert.Equal(new[] { "now", "frame end" }, done);
        Engine.Step();
        Assert.Equal("2 frames", done[2]);
        // 0.45 s is short of the 0.5 s waits, so nothing fires. The next 0.1 s crosses 0.5 for
        // both unscaled and realtime, whose relative order is not fixed, so they are compared
        // sorted.
        Engine.Run(0.45f);
        Assert.Equal(3, done.Count);
        Engine.Run(0.1f);
        Assert.Equal(new[] { "realtime", "unscaled" }, done.GetRange(3, 2).OrderBy(s => s));
        // Restoring scale 1 lets scaled time move; 0.6 s passes the 0.5 s wait.
        Time.timeScale = 1;
        Engine.Run(0.6f);
        Assert.Equal("scaled", done[5]);
    }

    [Fact]
    public void L7_TextureGrayscaleProminentColourAndNoise()
    {
        var tex = new Texture2D(3, 1);
        tex.SetPixel(0, 0, new Color(1, 0, 0, 0.5f));
        tex.SetPixel(1, 0, new Color(0, 0, 1, 1));
        tex.SetPixel(2, 0, new Color(1, 0, 0, 0.5f));
        // Grayscale keeps size and format and applies the Rec. 601 luma weights while leaving
        // alpha as it was. Red at alpha 0.5 becomes 0.299 grey at alpha 0.5, and blue becomes
        // 0.114 grey.
        var grey = TextureEffects.Grayscale(tex);
        Assert.Equal((3, 1, tex.format), (grey.width, grey.height, grey.format));
        Near(new Color(0.299f, 0.299f, 0.299f, 0.5f), grey.GetPixel(0, 0));
        Near(new Color(0.114f, 0.114f, 0.114f, 1), grey.GetPixel(1, 0));
        // The red pixel occurs twice against one blue, so it wins, compared with alpha included.
        Near(new Color(1, 0, 0, 0.5f), tex.GetMostProminentColor());

        var rt = new RenderTexture(2, 2, 0);
        // ToTexture2D on a fresh 2x2 RenderTexture gives an RGB24 texture of the same size.
        var copy = rt.ToTexture2D();
        Assert.Equal((2, 2, TextureFormat.RGB24), (copy.width, copy.height, copy.format));
        // The prominent-colour call on a RenderTexture must clean up. The next lines expect
        // exactly one entry in Engine's private destroyQueue, read by reflection, and
        // RenderTexture.active back at null.
        Near(Color.black, rt.GetMostProminentColor());
        Assert.Single((System.Collections.IEnumerable)typeof(Engine).GetField("destroyQueue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));   // its own copy
        Assert.Null(RenderTexture.active);

        // For pixel (1, 2) of a 4x4 texture the expected sample is at x = 1/4*20+20 = 25 and y =
        // 2/4*20+20 = 30, as grey with alpha 1.
        var noise = Extensions.GeneratePerlinNoise(4, 4);
        float v = Mathf.PerlinNoise(1 / 4f * 20 + 20, 2 / 4f * 20 + 20);
        Near(new Color(v, v, v, 1), noise.GetPixel(1, 2));
    }

    [Fact]
    public void L11_TransformSnapAxesCopyAndMirror()
    {
        var t = At("t", new Vector3(0.42f, 1.26f, 3)).transform;
        // X and Y snap to a 0.5 grid and then get a 0.1 offset, while Z is untouched. 0.42 goes to
        // 0.5 and then 0.6, and 1.26 goes to 1.0 and then 1.1.
        t.SnapToGrid(0.5f, Direction.X | Direction.Y, 0.1f);
        // Unity's Vector3 == allows a small tolerance, which absorbs the float error an exact
        // Assert.Equal would reject.
        Assert.True(new Vector3(0.6f, 1.1f, 3) == t.position);
        t.SetXPosition(7);
        // The transform has no parent, so the local Z set here is also its world Z.
        t.SetLocalZPosition(-1);
        Assert.True(new Vector3(7, 1.1f, -1) == t.position);
        var ui = new GameObject("ui").AddComponent<RectTransform>();
        // Only the Y of anchoredPosition changes; X stays 0.
        ui.SetAnchoredY(40);
        Assert.Equal(new Vector2(0, 40), ui.anchoredPosition);

        var v = new Vector3(1, 2, 3);
        // Axes left out are unchanged, and v is modified in place, which for a struct local means
        // the extensions take it by reference. (1,2,3) becomes (2,2,9) and then (2,1,9).
        v.Multiply(2, z: 3);
        Assert.Equal(new Vector3(2, 2, 9), v);
        v.Divide(y: 2);
        Assert.Equal(new Vector3(2, 1, 9), v);

        var a = At("a", new Vector3(1, 2, 3)).transform;
        a.localScale = new Vector3(2, 2, 2);
        a.rotation = Quaternion.Euler(0, 90, 0);
        var b = At("b", Vector3.zero).transform;
        // Position, rotation and scale are copied from a to b; the next assert confirms a itself
        // did not move.
        ObjectsExtended.CopyTransform(a, b);
        Assert.True(b.position == a.position && b.rotation == a.rotation && b.localScale == a.localScale);
        Assert.True(new Vector3(1, 2, 3) == a.position);
        var c = At("c", Vector3.zero).transform;
        // MirrorTransform negates a's position and scale into c: (1,2,3) becomes (-1,-2,-3) and
        // scale 2 becomes -2, with a left unchanged again.
        ObjectsExtended.MirrorTransform(a, c);
        Assert.True(new Vector3(-1, -2, -3) == c.position && new Vector3(-2, -2, -2) == c.localScale);
        Assert.True(new Vector3(1, 2, 3) == a.position);
    }

    [Fact]
    public void L14_WorldAndUiRaycasts()
    {
        // The MainCamera tag makes this the camera Camera.main returns. The box five units along
        // +Z lies in front of it.
        At("cam", Vector3.zero, "MainCamera").AddComponent<Camera>();
        var box = At("box", new Vector3(0, 0, 5));
        box.AddComponent<BoxCollider>();
        Assert.True(RaycastExtensions.HasHitObject(out var hit, RaycastExtensions.RaycastType.ScreenCenter));
        Assert.Same(box, hit.collider.gameObject);
        // TransformCenter hits too; once the box moves behind the camera to z = -5, the forward
        // ray misses.
        Assert.True(RaycastExtensions.HasHitObject(out hit, RaycastExtensions.RaycastType.TransformCenter));
        box.transform.position = new Vector3(0, 0, -5);
        Assert.False(RaycastExtensions.HasHitObject(out hit, RaycastExtensions.RaycastType.TransformCenter));

        new GameObject("events").AddComponent<EventSystem>();
        // Local helper making a UI element at screen point (100, 100) with an Image, so the
        // EventSystem raycast can report it.
        GameObject Ui(string name, string tag) { var g = At(name, Vector3.zero, tag); g.AddComponent<RectTransform>().position = new Vector3(100, 100, 0); g.AddComponent<Image>(); return g; }
        var back = Ui("back", "Untagged");
        Assert.True(RaycastExtensions.UIRayAny(new Vector3(100, 100, 0), "Nothing"));   // one untagged hit
        var button = Ui("button", "Button");
        Vector3 p = new Vector3(100, 100, 0), off = new Vector3(900, 900, 0);
        // Hits are listed topmost first, so the later button comes before back.
        Assert.Equal(new[] { button, back }, RaycastExtensions.UIRaycast(p).ConvertAll(h => h.gameObject));
        Assert.Same(button, RaycastExtensions.UIRayTopmost(p));
        // A point far from both elements yields no hit, and so null.
        Assert.Null(RaycastExtensions.UIRayTopmost(off));
        Assert.True(RaycastExtensions.UIRayOverObject(p, back) && RaycastExtensions.UIRayOverObject(p, "Button"));
        Assert.False(RaycastExtensions.UIRayOverObject(off, back));
        Assert.True(RaycastExtensions.UIRayAny(p, "Nothing"));   // two hits count as "any"
        Assert.False(RaycastExtensions.UIRayAny(off, "Button"));
        Assert.Same(button, RaycastExtensions.UIRayTopmostOfTag(p, "Button"));
        // Null although back is Untagged: only the topmost hit's tag is compared, not the first
        // matching hit.
        Assert.Null(RaycastExtensions.UIRayTopmostOfTag(p, "Untagged"));
        // The button is returned while nothing tagged Block covers the point; after the blocker is
        // created on top, the result is null.
        Assert.Same(button, RaycastExtensions.UIButtonRay(p, "Button", "Block"));
        Ui("blocker", "Block");
        Assert.Null(RaycastExtensions.UIButtonRay(p, "Button", "Block"));
    }

    [Fact]
    public void L17_PrefabsFromResources()
    {
        var door = Engine.Prefab(new GameObject("Door"));
        door.AddComponent<BoxCollider>();
        Resources.Register("Prefab/Door", door);
        Resources.Register("Props/Door", new GameObject("OtherDoor"));
        // GetFromResource looks under Prefab by default and under the folder named in its second
        // argument, so Door and OtherDoor are told apart.
        Assert.Same(door, PrefabPro.GetFromResource("Door"));
        Assert.Equal("OtherDoor", PrefabPro.GetFromResource("Door", "Props").name);
        // Returns the collider on the registered prefab itself, not on a copy.
        Assert.Same(door.GetComponent<BoxCollider>(), PrefabPro.GetTypeFromPrefab<BoxCollider>("Door"));
        var room = new GameObject("room").transform;
        // Instantiation yields a new active object parented to room. InstantiateType returns the
        // collider of a new instance at the given position.
        var clone = PrefabPro.InstantiateFromResource("Door", room);
        Assert.True(clone != door && clone.transform.parent == room && clone.activeInHierarchy);
        var col = PrefabPro.InstantiateType<BoxCollider>("Door", new Vector3(1, 2, 3), Quaternion.identity);
        Assert.True(col != door.GetComponent<BoxCollider>() && col.transform.position == new Vector3(1, 2, 3));
    }

    [Fact]
    public void L20_AnyKeyHeldPressedReleased()
    {
        // With no key held, GetAnyKey reports KeyCode.None.
        Assert.Equal(KeyCode.None, InputExtended.GetAnyKey());
        // Both keys go down in the same frame, and the helpers report Space for held and for
        // pressed.
        Engine.KeyDown(KeyCode.A);
        Engine.KeyDown(KeyCode.Space);
        Engine.Step();
        Assert.Equal((KeyCode.Space, KeyCode.Space), (InputExtended.GetAnyKey(), InputExtended.GetAnyKeyDown()));
        // Next frame Space is still held but no longer newly pressed.
        Engine.Step();
        Assert.Equal((KeyCode.Space, KeyCode.None), (InputExtended.GetAnyKey(), InputExtended.GetAnyKeyDown()));
        // Releasing Space leaves A as the held key, and Space is reported as released on that
        // frame.
        Engine.KeyUp(KeyCode.Space);
        Engine.Step();
        Assert.Equal((KeyCode.A, KeyCode.Space), (InputExtended.GetAnyKey(), InputExtended.GetAnyKeyUp()));
    }

    [Fact]
    public void L21_VideoUsesTheFileOrFallsBackToTheClip()
    {
        var vp = new GameObject("tv").AddComponent<VideoPlayer>();
        var clip = new VideoClip { name = "intro" };
        // An empty file is enough: an existing local path becomes the URL source, while a web
        // address falls back to the clip source.
        string file = Path.Combine(DataDir, "intro.mp4");
        File.WriteAllText(file, "");
        VideoExtensions.LoadURLOntoVideo(vp, file, clip);
        Assert.Equal((VideoSource.Url, file), (vp.source, vp.url));
        VideoExtensions.LoadURLOntoVideo(vp, "https://example.com/intro.mp4", clip);
        Assert.Equal(VideoSource.VideoClip, vp.source);
        Assert.Same(clip, vp.clip);
    }

    [Fact]
    public void L27_BoxTriggerFiresForThePlayerWhileEnabled()
    {
        var zone = new GameObject("zone");
        zone.AddComponent<BoxCollider>().isTrigger = true;
        var trigger = zone.AddComponent<BoxTrigger>();
        int enters = 0, exits = 0;
        var onEnter = new UnityEvent(); onEnter.AddListener(() => enters++);
        var onExit = new UnityEvent(); onExit.AddListener(() => exits++);
        // whenEnter and whenExit are private, so counting UnityEvents are injected by reflection.
        typeof(BoxTrigger).GetField("whenEnter", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(trigger, onEnter);
        typeof(BoxTrigger).GetField("whenExit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(trigger, onExit);
        // An untagged collider stays at the origin, so the zone also overlaps a non-player object,
        // which must never be counted.
        At("npc", Vector3.zero).AddComponent<BoxCollider>();
        var player = At("player", new Vector3(10, 0, 0), "Player");
        player.AddComponent<BoxCollider>();
        // Each move is followed by 0.1 s of simulated time so the engine can register the trigger
        // entering or leaving.
        void MoveTo(float x) { player.transform.position = new Vector3(x, 0, 0); Engine.Run(0.1f); }
        MoveTo(0);
        Assert.Equal((1, 0), (enters, exits));
        MoveTo(10);
        Assert.Equal((1, 1), (enters, exits));
        // While disabled, a full enter and leave keeps the counts at (1, 1). After EnableTrigger,
        // entering raises enters to 2.
        trigger.DisableTrigger();
        MoveTo(0);
        MoveTo(10);
        Assert.Equal((1, 1), (enters, exits));
        trigger.EnableTrigger();
        MoveTo(0);
        Assert.Equal((2, 1), (enters, exits));
    }
}
