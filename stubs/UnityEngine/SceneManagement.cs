// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes built from the host's registry (Engine.RegisterScene).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    internal class SceneData
    {
        public string name;
        public int buildIndex;
        public bool loaded;
    }

    public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;
        public string name { get { return data?.name; } }
        public string path { get { return data == null ? null : "Assets/Scenes/" + data.name + ".unity"; } }
        public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
        public bool IsValid() { return data != null && data.loaded; }
        public GameObject[] GetRootGameObjects()
        {
            SceneData d = data;
            return Engine.objects.Where(g => g.scene == d && g.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        // The active scene is the host's base scene, which never changes.
        public static event UnityAction<Scene, Scene> activeSceneChanged { add { } remove { } }

        public static int sceneCount { get { return Engine.scenes.Count; } }
        /// <summary>
        /// Gives a Scene with no data (invalid, null name, index -1); Unity returns the loaded
        /// active scene.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene(); }
        public static Scene GetSceneAt(int index) { return new Scene { data = Engine.scenes[index] }; }
        public static Scene GetSceneByName(string name) { return new Scene { data = Engine.scenes.LastOrDefault(s => s.name == name) }; }

        /// <summary>
        /// Single unloads nothing here, unlike Unity; the mode only reaches sceneLoaded.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Engine.sceneTypes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
                return;
            }
            SceneData s = new SceneData { name = sceneName, buildIndex = Engine.sceneTypes.Keys.ToList().IndexOf(sceneName), loaded = true };
            Engine.scenes.Add(s);
            Engine.BuildScene(s);
            sceneLoaded?.Invoke(new Scene { data = s }, mode);
        }

        /// <summary>
        /// Unloads at once, before returning, where Unity unloads over later frames.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData s = Engine.scenes.LastOrDefault(x => x.name == sceneName);
            if (s == null) return null;
            Unload(s);
            return new AsyncOperation();
        }

        static void Unload(SceneData s)
        {
            foreach (GameObject g in new Scene { data = s }.GetRootGameObjects()) Object.Destroy(g);
            s.loaded = false;
            Engine.scenes.Remove(s);
            sceneUnloaded?.Invoke(new Scene { data = s });
        }
    }
}
