// Stand-in for Unity's UnityEngine.SceneManagement: scenes built by host-registered builders, loaded and unloaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    internal class SceneData
    {
        internal string name;
        internal int buildIndex;
        internal int handle;
        internal bool loaded = true;
    }

    public struct Scene
    {
        readonly SceneData data;

        internal Scene(SceneData data) => this.data = data;

        internal SceneData Data => data;

        public string name => data?.name;

        public int buildIndex => data != null ? data.buildIndex : -1;

        public int handle => data != null ? data.handle : 0;

        public bool isLoaded => data != null && data.loaded;

        public bool IsValid() => data != null;

        IEnumerable<GameObject> Roots()
        {
            SceneData d = data;
            return World.objects.Where(g => d != null && g.transform.parent == null && g.sceneData == d);
        }

        public GameObject[] GetRootGameObjects() => Roots().ToArray();

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(Roots());
        }

        public static bool operator ==(Scene a, Scene b) => a.data == b.data;

        public static bool operator !=(Scene a, Scene b) => a.data != b.data;

        public override bool Equals(object other) => other is Scene s && s.data == data;

        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        class Pending
        {
            internal AsyncOperation op;
            internal string name;
            internal int index;
            internal LoadSceneMode mode;
            internal SceneData unload;
        }

        internal static readonly List<KeyValuePair<string, Action>> registered = new List<KeyValuePair<string, Action>>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<Pending> pending = new List<Pending>();
        static SceneData active;
        static SceneData building;
        static SceneData dontDestroy;
        static int nextHandle;

        internal static SceneData DontDestroyScene => dontDestroy ?? (dontDestroy = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, handle = ++nextHandle });

        internal static SceneData SceneForNewObjects()
        {
            if (building != null)
            {
                return building;
            }
            if (active == null)
            {
                active = new SceneData { name = "Untitled", buildIndex = -1, handle = ++nextHandle };
                loaded.Add(active);
            }
            return active;
        }

        internal static void Reset()
        {
            registered.Clear();
            loaded.Clear();
            pending.Clear();
            active = building = dontDestroy = null;
        }

        public static int sceneCount => loaded.Count;

        public static Scene GetActiveScene() => new Scene(active);

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.Data == null || !loaded.Contains(scene.Data))
            {
                return false;
            }
            active = scene.Data;
            return true;
        }

        public static Scene GetSceneAt(int index) => new Scene(loaded[index]);

        public static Scene GetSceneByName(string name) => new Scene(loaded.FirstOrDefault(s => s.name == name));

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent == null && scene.Data != null)
            {
                go.sceneData = scene.Data;
            }
        }

        // ---- Loading ----

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Request(sceneName, registered.FindIndex(p => p.Key == sceneName), mode, !Engine.InFrame);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Request(NameOf(sceneBuildIndex), sceneBuildIndex, mode, !Engine.InFrame);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Request(sceneName, registered.FindIndex(p => p.Key == sceneName), mode, false);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Request(NameOf(sceneBuildIndex), sceneBuildIndex, mode, false);

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene.Data == null || !loaded.Contains(scene.Data))
            {
                return null;
            }
            var p = new Pending { op = new AsyncOperation(), unload = scene.Data };
            pending.Add(p);
            return p.op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        static string NameOf(int index) => index >= 0 && index < registered.Count ? registered[index].Key : null;

        static AsyncOperation Request(string name, int index, LoadSceneMode mode, bool now)
        {
            if (name == null)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded: it is not in the build settings.");
                return null;
            }
            var p = new Pending { op = new AsyncOperation(), name = name, index = index, mode = mode };
            if (now)
            {
                Load(p);
            }
            else
            {
                pending.Add(p);
            }
            return p.op;
        }

        // Called by Engine.Tick at the start of a frame: carries out the loads and unloads asked for before it.
        internal static void ProcessPending()
        {
            foreach (Pending p in pending.ToArray())
            {
                if (!p.op.allowSceneActivation)
                {
                    p.op.progress = 0.9f;
                    continue;
                }
                pending.Remove(p);
                if (p.unload != null)
                {
                    Unload(p.unload);
                    p.op.Complete();
                }
                else
                {
                    Load(p);
                }
            }
        }

        static void Load(Pending p)
        {
            if (p.mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in loaded.ToArray())
                {
                    Unload(s);
                }
            }
            var scene = new SceneData { name = p.name, buildIndex = p.index, handle = ++nextHandle };
            loaded.Add(scene);
            if (p.mode == LoadSceneMode.Single || active == null)
            {
                active = scene;
            }
            building = scene;
            World.suspend++;
            try
            {
                if (p.index >= 0)
                {
                    registered[p.index].Value?.Invoke();
                }
            }
            finally
            {
                World.suspend--;
                building = null;
            }
            foreach (GameObject root in World.objects.FindAll(g => g.transform.parent == null))
            {
                World.Activate(root);
            }
            p.op.Complete();
        }

        static void Unload(SceneData scene)
        {
            foreach (GameObject root in new Scene(scene).GetRootGameObjects())
            {
                World.DestroyNow(root);
            }
            scene.loaded = false;
            loaded.Remove(scene);
            if (active == scene)
            {
                active = loaded.FirstOrDefault();
            }
        }
    }
}
