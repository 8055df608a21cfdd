// Stand-in for the Discord GameSDK C# binding (Discord namespace; third-party, not available here). No Discord client:
// it keeps the activity it is told, prints "[discord] details | state | large image", and runs the callbacks in
// RunCallbacks as the SDK does. Calls after Dispose throw.
using System;
using System.Collections.Generic;

namespace Discord
{
    public enum CreateFlags { Default = 0, NoRequireDiscord = 1 }

    public enum Result { Ok = 0 }

    public struct ActivityAssets
    {
        public string LargeImage;
    }

    public struct Activity
    {
        public string State;
        public string Details;
        public ActivityAssets Assets;
    }

    public class Discord : IDisposable
    {
        internal readonly List<Action> callbacks = new List<Action>();
        private readonly ActivityManager activityManager;
        private bool disposed;

        public Discord(long clientId, ulong flags) { activityManager = new ActivityManager(this); }

        internal void Check() { if (disposed) throw new ObjectDisposedException("Discord"); }

        public ActivityManager GetActivityManager() { Check(); return activityManager; }

        public void RunCallbacks()
        {
            Check();
            var due = callbacks.ToArray();
            callbacks.Clear();
            foreach (var c in due) c();
        }

        public void Dispose()
        {
            if (!disposed) Console.WriteLine("[discord] closed");
            disposed = true;
            callbacks.Clear();
        }
    }

    public class ActivityManager
    {
        public delegate void UpdateActivityHandler(Result result);
        private readonly Discord discord;

        internal ActivityManager(Discord discord) { this.discord = discord; }

        public void UpdateActivity(Activity activity, UpdateActivityHandler callback)
        {
            discord.Check();
            Console.WriteLine("[discord] " + activity.Details + " | " + activity.State + " | " + activity.Assets.LargeImage);
            discord.callbacks.Add(() => callback?.Invoke(Result.Ok));
        }
    }
}
