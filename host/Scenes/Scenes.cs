// The scene builders' registry and the small helpers they share: objects, UI parts and blank art, made in code the way
// the Unity scenes hold them.
using System;
using System.Reflection;
using NorroVik.Game;
using Taldi;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        SceneManager.Register("Warning", Warning);
        SceneManager.Register("SaveSelect", SaveSelect);
        SceneManager.Register("MainMenu", MainMenu);
        SceneManager.Register("Secret", Secret);
        SceneManager.Register("Results", Results);
        SceneManager.Register("School", School);
        VersionServer.Register();
        // the project's settings, as Unity's input and physics settings hold them: the input axes, and the No Clip
        // layer (5) passing the walls (Default)
        Engine.SetAxis("Forward", new[] { KeyCode.W, KeyCode.UpArrow }, new[] { KeyCode.S, KeyCode.DownArrow });
        Engine.SetAxis("Vertical", new[] { KeyCode.W, KeyCode.UpArrow }, new[] { KeyCode.S, KeyCode.DownArrow });
        Engine.SetAxis("Strafe", new[] { KeyCode.D, KeyCode.RightArrow }, new[] { KeyCode.A, KeyCode.LeftArrow });
        Engine.SetAxis("Horizontal", new[] { KeyCode.D, KeyCode.RightArrow }, new[] { KeyCode.A, KeyCode.LeftArrow });
        Engine.SetAxis("Pause", new[] { KeyCode.Escape }, new KeyCode[0]);
        Physics.IgnoreLayerCollision(5, 0);
        RegisterAudio();
    }

    // the project's two audio mixers, music and every other sound, and the Resources prefab of the VolumeController
    // that sets their volumes
    static AudioMixerGroup musicGroup, soundGroup;
    static void RegisterAudio()
    {
        var music = new AudioMixer { name = "Music", volumeParameter = "MusicVolume" };
        var sound = new AudioMixer { name = "Sound", volumeParameter = "SoundVolume" };
        musicGroup = new AudioMixerGroup { name = "Music", audioMixer = music };
        soundGroup = new AudioMixerGroup { name = "Sound", audioMixer = sound };
        var prefab = Engine.Prefab(Obj("VolumeController"));
        UnityEngine.Object.DontDestroyOnLoad(prefab);
        Add<VolumeController>(prefab, v => { v.musicMixer = music; v.soundMixer = sound; });
        Resources.Register("VolumeController", prefab);
    }

    /// <summary>A plain object under a parent (or at the root), active, at a local position.</summary>
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>A UI object (RectTransform) placed at a screen position.</summary>
    public static GameObject Ui(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = Obj(name, parent);
        go.AddComponent<RectTransform>();
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>Builds an object kept inactive while it is set up, then activates it (Awake/OnEnable after wiring).</summary>
    public static GameObject Wired(string name, Transform parent, Action<GameObject> wire, bool active = true)
    {
        var go = Obj(name, parent);
        go.SetActive(false);
        wire(go);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        var t = Ui(name, parent, x, y).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick, string label = null, float x = 0, float y = 0)
    {
        var go = Ui(name, parent, x, y);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        if (label != null) Text(name + " Label", go.transform, label);
        return b;
    }

    public static Image Image(string name, Transform parent, string sprite = null, float x = 0, float y = 0)
    {
        var i = Ui(name, parent, x, y).AddComponent<Image>();
        if (sprite != null) i.sprite = Sprite(sprite);
        return i;
    }

    public static Slider Slider(string name, Transform parent, float min = 0, float max = 1, float x = 0, float y = 0)
    {
        var s = Ui(name, parent, x, y).AddComponent<Slider>();
        s.minValue = min;
        s.maxValue = max;
        return s;
    }

    public static Toggle Toggle(string name, Transform parent, float x = 0, float y = 0) => Ui(name, parent, x, y).AddComponent<Toggle>();

    public static TMP_InputField Field(string name, Transform parent, float x = 0, float y = 0) => Ui(name, parent, x, y).AddComponent<TMP_InputField>();

    // a private [SerializeField] field, set as the inspector would
    public static void Serialized(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    public static UnityEvent Event(UnityAction call)
    {
        var e = new UnityEvent();
        e.AddListener(call);
        return e;
    }

    // a NorroVik BoxTrigger calling on the player's enter and exit, as the scene's events do
    public static void OnPlayer(GameObject box, UnityAction enter, UnityAction exit)
    {
        var t = box.AddComponent<BoxTrigger>();
        Serialized(t, "whenEnter", Event(enter));
        Serialized(t, "whenExit", exit == null ? new UnityEvent() : Event(exit));
    }

    /// <summary>A box collider (a trigger when asked) on a new object.</summary>
    public static BoxCollider Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger = false) =>
        Add<BoxCollider>(Obj(name, parent, position), b => { b.size = size; b.isTrigger = trigger; });

    /// <summary>An audio source playing through the sound mixer, or the music mixer for music.</summary>
    public static AudioSource Audio(GameObject go, bool music = false)
    {
        var a = go.AddComponent<AudioSource>();
        a.outputAudioMixerGroup = music ? musicGroup : soundGroup;
        return a;
    }

    /// <summary>Missing art: a blank sprite with a name.</summary>
    public static Sprite Sprite(string name) => new Sprite { name = name };

    public static Sprite[] Sprites(string prefix, int count)
    {
        var all = new Sprite[count];
        for (int i = 0; i < count; i++) all[i] = Sprite(prefix + " " + (i + 1));
        return all;
    }

    /// <summary>Missing sound: a blank clip with a name and a length.</summary>
    public static AudioClip Clip(string name, float length = 1f) => new AudioClip { name = name, length = length };

    public static Camera Camera(Transform parent = null, Vector3 position = default)
    {
        var go = Obj("Main Camera", parent, position);
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }
}
