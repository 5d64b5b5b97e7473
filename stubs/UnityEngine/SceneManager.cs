// Stand-in for UnityEngine.SceneManagement and LayerMask: scene loads at the end of the frame, named layers from the project settings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        // False while the scene's objects are being destroyed by a load.
        public bool isLoaded { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active = new Scene { name = "", isLoaded = true };
        public static Scene GetActiveScene() => active;
        // Objects not kept with DontDestroyOnLoad are destroyed at the end of the frame; the host builds the named scene.
        public static void LoadScene(string name) => Engine.sceneToLoad = name;
    }
}

namespace UnityEngine
{
    public struct LayerMask
    {
        static Dictionary<string, int> layers;
        public int value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        // Layer names come from ProjectSettings/Layers.txt ("index name" a line), beside the built-in ones.
        static Dictionary<string, int> Layers()
        {
            if (layers != null) return layers;
            layers = new Dictionary<string, int> { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5 };
            string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] p = line.Trim().Split(new[] { ' ' }, 2);
                    if (p.Length == 2 && int.TryParse(p[0], out int i)) layers[p[1]] = i;
                }
            return layers;
        }
        public static int NameToLayer(string name) => Layers().TryGetValue(name, out int i) ? i : -1;
        public static int GetMask(params string[] names)
        {
            int m = 0;
            foreach (string n in names) { int i = NameToLayer(n); if (i >= 0) m |= 1 << i; }
            return m;
        }
    }
}
