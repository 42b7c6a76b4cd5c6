// Stand-in for Unity's Camera (engine not available here): nothing is rendered; it keeps its clip and
// cull settings, and Camera.main finds the first enabled camera tagged "MainCamera".
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float[] cullDistances = new float[32];

        public float farClipPlane { get; set; } = 1000f;

        public float[] layerCullDistances
        {
            get { return (float[])cullDistances.Clone(); }
            set { cullDistances = (float[])value.Clone(); }
        }

        public static Camera main
        {
            get
            {
                foreach (var camera in Object.FindObjectsOfType<Camera>())
                    if (camera.enabled && camera.CompareTag("MainCamera")) return camera;
                return null;
            }
        }
    }
}
