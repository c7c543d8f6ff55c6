// Stand-in for UnityEngine.SceneManagement (no Unity here): a scene is Resources/Scenes/<name>.prefab, loaded on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string m_Name;
        internal Scene(string name) { m_Name = name; }
        public string name => m_Name ?? "";
        public GameObject[] GetRootGameObjects()
        {
            string n = name;
            return Engine.s_Objects.Where(g => !g.m_Destroyed && g.transform.parent == null && g.scene.name == n).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) => a.m_Name == b.m_Name;
        public static bool operator !=(Scene a, Scene b) => a.m_Name != b.m_Name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => name.GetHashCode();
    }

    public static class SceneManager
    {
        internal static string s_Active = "";

        internal static void ResetState() { s_Active = ""; }

        public static Scene GetActiveScene() => new Scene(s_Active);
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new SceneLoad(sceneName, mode);
            Engine.Track(op);
            return op;
        }

        class SceneLoad : AsyncOperation
        {
            readonly string m_Scene;
            readonly LoadSceneMode m_Mode;
            /// <summary>
            /// Progress reads 0.9 from the start, a value Unity's loads reach only once loaded;
            /// here the scene itself loads when Poll first runs with activation allowed.
            /// </summary>
            public SceneLoad(string scene, LoadSceneMode mode) { m_Scene = scene; m_Mode = mode; m_Progress = 0.9f; }

            protected internal override bool Poll()
            {
                if (!allowSceneActivation) return false;
                Load(m_Scene, m_Mode);
                return true;
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            List<string> files = Resources.Files("Scenes/" + name);
            string file = files.FirstOrDefault(f => f.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase));
            if (file == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Engine.s_Objects.ToArray())
                    if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy) Engine.DestroyNow(go);
                s_Active = System.IO.Path.GetFileNameWithoutExtension(file);
            }
            Prefab.LoadScene(file);
            sceneLoaded?.Invoke(new Scene(System.IO.Path.GetFileNameWithoutExtension(file)), mode);
        }
    }
}
