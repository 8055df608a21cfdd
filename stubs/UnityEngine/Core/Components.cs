// Stand-ins for UnityEngine.Camera, Animator, AudioSource and UnityEngine.AI.NavMeshAgent (Unity engine, not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        // pinhole camera looking along its forward axis; screen is Screen.width x Screen.height pixels
        public Ray ViewportPointToRay(Vector3 pos)
        {
            float ty = (float)Math.Tan(fieldOfView * Math.PI / 360), aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((pos.x * 2 - 1) * ty * aspect, (pos.y * 2 - 1) * ty, 1);
            // The ray starts at the camera's position, unlike Unity, where it starts on the near
            // clip plane.
            return new Ray(transform.position, transform.rotation * local);
        }
        public Ray ScreenPointToRay(Vector3 pos) => ViewportPointToRay(new Vector3(pos.x / Screen.width, pos.y / Screen.height, 0));
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float ty = (float)Math.Tan(fieldOfView * Math.PI / 360), aspect = (float)Screen.width / Screen.height;
            var l = M.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(l.z) < 1e-6f) return new Vector3(0, 0, l.z);
            return new Vector3((l.x / (l.z * ty * aspect) + 1) / 2 * Screen.width, (l.y / (l.z * ty) + 1) / 2 * Screen.height, l.z);
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public AnimationEvent() { }
        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<string, (float length, AnimationEvent[] events)> clips = new Dictionary<string, (float, AnimationEvent[])>();
        float clipTime;
        public float speed { get; set; } = 1;
        public string currentState { get; private set; }

        // the scene gives the controller's clips: a state name, its length and its events
        public void AddClip(string state, float length, params AnimationEvent[] events) => clips[state] = (length, events);

        /// <summary>
        /// A trigger named like a clip plays that clip at once, and any other name is only stored,
        /// unlike Unity, where triggers drive transitions of the controller's state machine.
        /// </summary>
        public void SetTrigger(string name) { if (clips.ContainsKey(name)) Play(name); else parameters[name] = true; }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void Play(string stateName)
        {
            currentState = stateName; clipTime = 0;
            Fire(-1, 0);
        }

        internal override void Tick()
        {
            if (currentState == null || !clips.TryGetValue(currentState, out var clip)) return;
            // Clip time stops at the clip's length, so a state never loops or leaves on its own,
            // unlike Unity, where looping clips restart and transitions run.
            float from = clipTime; clipTime = Math.Min(clip.length, clipTime + Time.deltaTime * speed);
            if (clipTime > from) Fire(from, clipTime);
        }
        void Fire(float after, float upTo)
        {
            if (currentState == null || !clips.TryGetValue(currentState, out var clip)) return;
            foreach (var e in clip.events.Where(e => e.time > after && e.time <= upTo))
                foreach (var c in gameObject.components.ToArray())
                    if (c is MonoBehaviour mb && Engine.Find(mb.GetType(), e.functionName) != null) Engine.Send(mb, e.functionName);
        }
    }

    public class AudioSource : Behaviour
    {
        float endTime, oneShotEnd, pausedLeft = -1;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying => isActiveAndEnabled && (playing && (loop || Time.unscaledTime < endTime) || Time.unscaledTime < oneShotEnd);

        float Length(AudioClip c) => c == null ? 0 : c.length / Math.Max(0.01f, Math.Abs(pitch));
        // a sound below full volume (its source's, its mixer's) shows its level; a mixer change is heard while it plays
        float heard = 1;
        float MixerLevel => outputAudioMixerGroup?.audioMixer?.Level ?? 1;
        bool CanPlay(AudioClip c, float scale = 1)
        {
            if (!isActiveAndEnabled) { Console.WriteLine("[warn] Can not play a disabled audio source"); return false; }
            float level = volume * scale * (heard = MixerLevel);
            if (c != null) Console.WriteLine($"[sound] {c.name}" + (level < 0.995f ? $" (volume {level:0.##})" : ""));
            return c != null;
        }
        internal override void Tick()
        {
            if (!playing || !isPlaying || MixerLevel == heard) return;
            heard = MixerLevel;
            Console.WriteLine($"[volume] {clip.name}: {volume * heard:0.##}");
        }
        public void Play() { pausedLeft = -1; if (playing = CanPlay(clip)) endTime = Time.unscaledTime + Length(clip); }
        public void Stop() { playing = false; oneShotEnd = 0; pausedLeft = -1; }
        public void Pause() { if (isPlaying) { pausedLeft = Math.Max(endTime, oneShotEnd) - Time.unscaledTime; playing = false; oneShotEnd = 0; } }
        public void UnPause() { if (pausedLeft >= 0) { playing = true; endTime = Time.unscaledTime + pausedLeft; pausedLeft = -1; } }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (CanPlay(clip, volumeScale)) oneShotEnd = Math.Max(oneShotEnd, Time.unscaledTime + Length(clip)); }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3? target;
        public float speed { get; set; } = 3.5f;
        public Vector3 velocity { get; private set; }
        /// <summary>
        /// SetDestination always returns true and Tick walks a straight line at full speed, unlike
        /// Unity, which plans a path over the NavMesh, accelerates and can report failure.
        /// </summary>
        public bool SetDestination(Vector3 target) { this.target = target; return true; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; target = null; velocity = default; return true; }
        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        // walks straight at the destination over the floor (keeps its height), facing where it goes
        internal override void Tick()
        {
            velocity = default;
            if (!target.HasValue || Time.deltaTime <= 0) return;
            var to = Flat(target.Value - transform.position); float dist = to.magnitude, step = speed * Time.deltaTime;
            if (dist < 1e-4f) return;
            var move = step >= dist ? to : to * (step / dist);
            transform.position = transform.position + move;
            velocity = move / Time.deltaTime;
            transform.rotation = M.LookRotation(to, new Vector3(0, 1, 0));
        }
    }
}
