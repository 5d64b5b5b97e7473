// Stand-in for UnityEngine rendering assets (Material, Renderer, MeshRenderer, Sprite, Texture, Gradient): plain values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material(Material source) { color = source.color; _floats = new Dictionary<string, float>(source._floats); }
        /// <summary>
        /// Unity has no shaderless constructor: a Material there is made from a Shader or from
        /// another Material.
        /// </summary>
        public Material() { }

        public float GetFloat(string name) { return _floats.TryGetValue(name, out var v) ? v : 0f; }
        public void SetFloat(string name, float value) { _floats[name] = value; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool _instanced;

        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (!_instanced && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); _instanced = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; _instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }

    public struct GradientColorKey
    {
        public Color color; public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha; public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        // Linear blend between the keys around t.
        public Color Evaluate(float time)
        {
            Color c = Blend(colorKeys.Length, i => colorKeys[i].time, i => colorKeys[i].color, time);
            c.a = Blend(alphaKeys.Length, i => alphaKeys[i].time, i => new Color(0, 0, 0, alphaKeys[i].alpha), time).a;
            return c;
        }

        static Color Blend(int n, System.Func<int, float> t, System.Func<int, Color> v, float time)
        {
            if (n == 0) return Color.white;
            if (time <= t(0)) return v(0);
            for (int i = 1; i < n; i++)
                if (time <= t(i)) return Color.Lerp(v(i - 1), v(i), (time - t(i - 1)) / Mathf.Max(t(i) - t(i - 1), 1e-6f));
            return v(n - 1);
        }
    }
}
