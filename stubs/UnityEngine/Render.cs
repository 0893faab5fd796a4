// Stand-in for the Unity engine's rendering, audio and editor-attribute types. Nothing is drawn
// or heard: they keep what the scripts set, for the host to read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetColor(string name, Color value) { properties[name] = value; }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public Color GetColor(string name) { return properties.TryGetValue(name, out object v) ? (Color)v : default(Color); }
        public float GetFloat(string name) { return properties.TryGetValue(name, out object v) ? (float)v : 0f; }
    }

    // A blank texture: no pixels are kept.
    public class Texture2D
    {
        public Texture2D(int width, int height) { }
    }

    public class Renderer : Component
    {
        public Material material;
        public bool enabled = true;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    // A camera whose screen is its local plane, one unit a pixel, looking along its forward axis.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int cullingMask = -1;

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.TransformPoint(new Vector3(position.x, position.y, 0)), transform.forward);
        }

        internal static Camera ForLayer(int layer)
        {
            return GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>())
                .FirstOrDefault(c => c != null && (c.cullingMask & 1 << layer) != 0);
        }
    }

    public static class StaticBatchingUtility
    {
        // Combining meshes is the renderer's part: nothing to do here.
        public static void Combine(GameObject staticBatchRoot) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.UI
{
    // The namespace of Unity's own UI, which BaseCarV2 imports and does not use.
    internal class Namespace { }
}
