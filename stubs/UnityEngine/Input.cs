// Plain stand-in for the Unity engine: the mouse, the camera and mouse messages (OnMouseDown/Up).
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        const int Buttons = 3;
        static readonly bool[] down = new bool[Buttons], up = new bool[Buttons];
        static readonly bool[] pendingDown = new bool[Buttons], pendingUp = new bool[Buttons];
        static GameObject pressedObject;
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) => down[button];

        /// <summary>Host side: the cursor to a world point, through the main camera.</summary>
        public static void MoveMouseToWorld(Vector2 world)
        {
            Vector3 cam = Camera.main != null ? Camera.main.transform.position : Vector3.zero;
            mousePosition = new Vector3(world.x - cam.x + Camera.ScreenWidth / 2, world.y - cam.y + Camera.ScreenHeight / 2, 0);
        }
        /// <summary>Host side: the button goes down (or up) in the next frame.</summary>
        public static void Press(int button) => pendingDown[button] = true;
        public static void Release(int button) => pendingUp[button] = true;

        internal static void ResetState()
        {
            for (int i = 0; i < Buttons; i++) down[i] = up[i] = pendingDown[i] = pendingUp[i] = false;
            pressedObject = null;
            mousePosition = new Vector3(Camera.ScreenWidth / 2, Camera.ScreenHeight / 2, 0);
        }

        internal static void BeginFrame()
        {
            for (int i = 0; i < Buttons; i++)
            {
                down[i] = pendingDown[i];
                up[i] = pendingUp[i] && !pendingDown[i];
                pendingUp[i] = pendingDown[i] && pendingUp[i];
                pendingDown[i] = false;
            }
        }

        /// <summary>OnMouseDown to the collider under the cursor on a left press; OnMouseUp to the same object on release.</summary>
        internal static void SendMouseMessages()
        {
            if (down[0])
            {
                pressedObject = null;
                Camera cam = Camera.main;
                if (cam != null)
                {
                    Vector2 world = cam.ScreenToWorldPoint(mousePosition);
                    var hits = Physics2D.Live().Where(c => c.gameObject.layer != 2 && c.OverlapPoint(world)).ToList();
                    var target = hits.Where(c => c.GetComponents<MonoBehaviour>().Any(b => Engine.FindMethod(b.GetType(), "OnMouseDown") != null || Engine.FindMethod(b.GetType(), "OnMouseUp") != null))
                                     .OrderBy(c => c.transform.position.z).FirstOrDefault() ?? hits.FirstOrDefault();
                    if (target != null)
                    {
                        pressedObject = target.gameObject;
                        Engine.SendToObject(pressedObject, "OnMouseDown");
                    }
                }
            }
            if (up[0] && pressedObject != null)
            {
                if (!pressedObject.destroyed) Engine.SendToObject(pressedObject, "OnMouseUp");
                pressedObject = null;
            }
        }
    }

    public class Camera : Behaviour
    {
        public const float ScreenWidth = 1920, ScreenHeight = 1080;
        public float farClipPlane = 1000f;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main => Engine.FindAll<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>One world unit a pixel: x - 960 + camera x, y - 540 + camera y, z + camera z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(s.x - ScreenWidth / 2 + c.x, s.y - ScreenHeight / 2 + c.y, s.z + c.z);
        }
    }
}
