// Stand-in for the Unity engine: an orthographic camera, and renderers and lights that hold state
// only; nothing is drawn. Gizmos and Debug.DrawRay are editor-only and do nothing; Debug logs to the console.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic, looking along +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        /// <summary>
        /// Plain settable values that start at 0, whereas Unity's are read-only and follow the
        /// render target.
        /// </summary>
        public int pixelWidth { get; set; }
        public int pixelHeight { get; set; }

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Engine.SceneObjects().Where(go => go.activeInHierarchy && go.tag == "MainCamera")
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(camera => camera != null);

        float UnitsPerPixel => 2 * orthographicSize / pixelHeight;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 eye = transform.position;
            return new Ray(new Vector3(eye.x + (pos.x - pixelWidth / 2f) * UnitsPerPixel, eye.y + (pos.y - pixelHeight / 2f) * UnitsPerPixel, eye.z), new Vector3(0, 0, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(pixelWidth / 2f + (position.x - eye.x) / UnitsPerPixel, pixelHeight / 2f + (position.y - eye.y) / UnitsPerPixel, position.z - eye.z);
        }
    }

    public class Material
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;

        /// <summary>This renderer's own material.</summary>
        public Material material { get; } = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = { new Vector3(0, 0, 0), new Vector3(0, 0, 1) };

        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, value);
        }

        /// <summary>Sets the first positionCount points; the count stays.</summary>
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
