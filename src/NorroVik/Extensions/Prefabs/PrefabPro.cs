/*
 * Loads prefabs by relative path from a Resources subfolder (default `Prefab`) and can instantiate
 * them. It returns either the GameObject or a component taken from it.
 */
namespace NorroVik.Extensions.Prefabs {
    using System.IO;
    using UnityEngine;

    public static class PrefabPro 
    {
        /// <summary>
        /// Resources.Load returns null when nothing of type GameObject exists at the combined path.
        /// The Instantiate overloads then pass that null on.
        /// </summary>
        public static GameObject GetFromResource(string file, string resourcesFolder = "Prefab") => Resources.Load<GameObject>(Path.Combine(resourcesFolder, file));

        public static GameObject InstantiateFromResource(string file, Transform parent = null, string resourcesFolder = "Prefab") => Object.Instantiate(GetFromResource(file, resourcesFolder), parent);
        public static GameObject InstantiateFromResource(string file, Vector3 position, Quaternion rotation, string resourcesFolder = "Prefab") => Object.Instantiate(GetFromResource(file, resourcesFolder), position, rotation);

        /// <summary>
        /// Returns the component on the loaded prefab asset itself, not on a scene instance.
        /// </summary>
        public static T GetTypeFromPrefab<T>(string file, string resourcesFolder = "Prefab") where T : Component => GetFromResource(file, resourcesFolder).GetComponent<T>();

        /// <summary>
        /// GetComponent looks only at the root object of the new instance and returns null if C is
        /// not there.
        /// </summary>
        public static C InstantiateType<C>(string file, Transform parent = null, string resourcesFolder = "Prefab") where C : Component => InstantiateFromResource(file, parent, resourcesFolder).GetComponent<C>();
        public static C InstantiateType<C>(string file, Vector3 position, Quaternion rotation, string resourcesFolder = "Prefab") where C : Component => InstantiateFromResource(file, position, rotation, resourcesFolder).GetComponent<C>();

    }
}
