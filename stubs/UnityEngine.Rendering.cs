// Stand-in for the rendering side of Unity's core module: renderers, materials, sprites and textures as named
// objects, cameras with a plain projection, the screen size and Resources (what the host registers). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        private Material()
        {
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }
    }

    public class Texture2D : Object
    {
        private Texture2D()
        {
        }
    }

    public class Renderer : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        // Vertical field of view in degrees.
        private const float FieldOfView = 60f;

        // The first active and enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                return FindObjectsByType<Camera>(FindObjectsSortMode.None)
                    .FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
            }
        }

        // A pinhole perspective projection from this camera's transform onto the Screen: x and y in pixels from
        // the bottom-left corner, z the distance in front of the camera (negative behind it). Good enough to tell
        // on-screen from off-screen; no lens or viewport settings.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfWidth = Screen.width * 0.5f;
            float halfHeight = Screen.height * 0.5f;
            float focal = halfHeight / (float)Math.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
            float depth = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3(halfWidth + local.x / depth * focal, halfHeight + local.y / depth * focal, local.z);
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public static class Resources
    {
        // There is no Resources folder: the host registers the assets a scene ships under their paths.
        private static readonly List<(string path, Object asset)> assets = new List<(string, Object)>();

        public static void Register(string path, Object asset) => assets.Add((path, asset));

        internal static void Clear() => assets.Clear();

        public static T[] LoadAll<T>(string path) where T : Object =>
            assets.Where(a => a.path == path || a.path.StartsWith(path + "/")).Select(a => a.asset).OfType<T>().ToArray();

        public static T Load<T>(string path) where T : Object =>
            assets.Where(a => a.path == path).Select(a => a.asset).OfType<T>().FirstOrDefault();
    }
}
