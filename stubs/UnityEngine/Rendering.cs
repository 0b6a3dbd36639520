// Stand-in of the Unity engine: renderers, materials' holders and the camera.
namespace UnityEngine
{
    public class Renderer : Component
    {
        /// <summary>One white material unless set.</summary>
        public Material[] materials { get; set; } = { new Material() };
    }

    public class MeshRenderer : Renderer { }

    /// <summary>A plain orthographic camera looking down the z axis onto a 1920 x 1080 screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth => 1920;
        public int pixelHeight => 1080;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main => World.FindMainCamera();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            float pixelsPerUnit = pixelHeight / (2f * orthographicSize);
            return new Vector3(offset.x * pixelsPerUnit + pixelWidth / 2f, offset.y * pixelsPerUnit + pixelHeight / 2f, offset.z);
        }
    }
}
