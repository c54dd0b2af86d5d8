// Stand-in for UnityEngine.Input (+Touch, TouchPhase, KeyCode), fed by the host:
//   Input.SimulateMouse(Vector3 screenPos, bool down)
// moves the pointer and presses (down=true) or releases it. GetMouseButtonDown/Up are true for exactly
// one frame after the press/release; a press made with the previous one still unseen waits in a queue,
// so `SimulateMouse(p, true); SimulateMouse(p, false); Engine.Run(...)` is a tap spread over two frames.
// Like a phone, the pointer is also touch 0 (Began, Moved/Stationary, Ended) while pressed.
// Keys are never pressed. Everything is cleared on Engine.OnReset.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Space = 32, C = 99, L = 108, N = 110, Y = 121 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly Queue<(Vector3 pos, bool down)> queued = new Queue<(Vector3, bool)>();
        static bool held, downEdge, upEdge, moved, unseen;

        static Input()
        {
            Engine.OnFrame += EndFrame;
            Engine.OnReset += () => { queued.Clear(); held = downEdge = upEdge = moved = unseen = false; mousePosition = Vector3.zero; };
        }

        public static void SimulateMouse(Vector3 position, bool down)
        {
            if (unseen) queued.Enqueue((position, down));
            else Apply(position, down);
        }

        static void Apply(Vector3 position, bool down)
        {
            downEdge = down && !held;
            upEdge = !down && held;
            moved = position != mousePosition;
            mousePosition = position;
            held = down;
            unseen = true;
        }

        static void EndFrame()
        {
            downEdge = upEdge = moved = unseen = false;
            if (queued.Count > 0) { var s = queued.Dequeue(); Apply(s.pos, s.down); }
        }

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetMouseButtonDown(int button) => button == 0 && downEdge;
        public static bool GetMouseButtonUp(int button) => button == 0 && upEdge;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetKeyDown(KeyCode key) => false;

        public static int touchCount => held || upEdge ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new System.ArgumentException("Index out of bounds.");
            return new Touch
            {
                position = mousePosition,
                phase = downEdge ? TouchPhase.Began : upEdge ? TouchPhase.Ended : moved ? TouchPhase.Moved : TouchPhase.Stationary,
            };
        }
    }
}
