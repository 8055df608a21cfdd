// Stand-in for the GameJolt Unity API (GameJolt.API, .Objects, .Core; third-party, not available here). No network:
// a user signs in only if the file gamejolt-users.txt in Application.persistentDataPath has a line "name token" with
// that pair (an empty or wrong token fails). Answers arrive on the next frame, as from a server, and are printed as
// "[gamejolt] ...".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using GameJolt.API.Core;
using GameJolt.API.Objects;

namespace GameJolt.API.Core
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }
}

namespace GameJolt.API
{
    public class GameJoltAPI : MonoSingleton<GameJoltAPI>
    {
        internal readonly List<Action> pending = new List<Action>();
        public User CurrentUser { get; internal set; }
        public bool HasSignedInUser => CurrentUser != null && CurrentUser.IsAuthenticated;

        internal static string DataFile(string name) => Path.Combine(Application.persistentDataPath, name);

        private void Awake() => DontDestroyOnLoad(gameObject);

        private void Update()
        {
            var due = pending.ToArray();
            pending.Clear();
            foreach (var a in due) Engine.Call(a);
        }
    }
}

namespace GameJolt.API.Objects
{
    public class User
    {
        public string Name { get; }
        public string Token { get; }
        public string DeveloperName => Name;
        public bool IsAuthenticated { get; private set; }
        public Sprite Avatar { get; private set; }

        public User(string name, string token)
        {
            Name = name ?? "";
            Token = token ?? "";
        }

        private static bool Known(string name, string token)
        {
            string file = GameJoltAPI.DataFile("gamejolt-users.txt");
            if (name == "" || token == "" || !File.Exists(file)) return false;
            return File.ReadAllLines(file).Select(l => l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Any(w => w.Length >= 2 && string.Equals(w[0], name, StringComparison.OrdinalIgnoreCase) && w[1] == token);
        }

        /// <summary>
        /// rememberMe is ignored and nothing is stored, whereas the GameJolt API can keep the
        /// credentials for a later start.
        /// </summary>
        public void SignIn(Action<bool> signedInCallback = null, Action<bool> userFetchedCallback = null, bool rememberMe = false)
        {
            var api = GameJoltAPI.Instance;
            api.pending.Add(() =>
            {
                bool ok = !api.HasSignedInUser && Known(Name, Token);
                if (ok)
                {
                    IsAuthenticated = true;
                    api.CurrentUser = this;
                }
                Console.WriteLine(ok ? "[gamejolt] signed in as " + Name : "[gamejolt] sign-in failed for '" + Name + "'");
                signedInCallback?.Invoke(ok);
                userFetchedCallback?.Invoke(ok);
            });
        }

        public void SignOut()
        {
            var api = GameJoltAPI.Instance;
            if (api.CurrentUser != this) return;
            api.CurrentUser = null;
            IsAuthenticated = false;
            Console.WriteLine("[gamejolt] signed out " + Name);
        }

        public void DownloadAvatar(Action<bool> callback = null)
        {
            GameJoltAPI.Instance.pending.Add(() =>
            {
                // The avatar is a blank sprite that carries only a name, where the GameJolt API
                // downloads the user's image.
                if (IsAuthenticated) Avatar = new Sprite { name = "avatar " + Name };
                callback?.Invoke(IsAuthenticated);
            });
        }
    }
}
