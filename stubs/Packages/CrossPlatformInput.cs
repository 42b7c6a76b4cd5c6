// Stand-in for Unity Standard Assets' CrossPlatformInput (not available here): a static store of
// virtual axes and buttons that the host and the on-screen Joystick set.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly Dictionary<string, int> downFrames = new Dictionary<string, int>();

        public static float GetAxis(string name)
        {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0f;
        }

        public static void SetAxis(string name, float value) { axes[name] = value; }

        // A press counts as "down" during the next frame run after it.
        public static void SetButtonDown(string name) { downFrames[name] = Time.frameCount + 1; }

        public static bool GetButtonDown(string name)
        {
            int f;
            return downFrames.TryGetValue(name, out f) && f == Time.frameCount;
        }

        internal static void Reset() { axes.Clear(); downFrames.Clear(); }
    }

    // The handle (this transform) follows the drag within MovementRange of where Start found it.
    public class Joystick : MonoBehaviour, IDragHandler, IPointerUpHandler
    {
        public int MovementRange = 100;
        public string horizontalAxisName = "Horizontal";
        public string verticalAxisName = "Vertical";

        private Vector3 m_StartPos;

        public void Start()
        {
            m_StartPos = transform.position;
        }

        public void OnDrag(PointerEventData data)
        {
            float dx = data.position.x - m_StartPos.x, dy = data.position.y - m_StartPos.y;
            float len = (float)System.Math.Sqrt(dx * dx + dy * dy);
            if (len > MovementRange)
            {
                dx *= MovementRange / len;
                dy *= MovementRange / len;
            }
            transform.position = new Vector3(m_StartPos.x + dx, m_StartPos.y + dy, m_StartPos.z);
            CrossPlatformInputManager.SetAxis(horizontalAxisName, dx / MovementRange);
            CrossPlatformInputManager.SetAxis(verticalAxisName, dy / MovementRange);
        }

        public void OnPointerUp(PointerEventData data)
        {
            transform.position = m_StartPos;
            CrossPlatformInputManager.SetAxis(horizontalAxisName, 0f);
            CrossPlatformInputManager.SetAxis(verticalAxisName, 0f);
        }
    }
}
