// Stand-in for Unity's physics as these scripts use it: BoxCollider, and CharacterController.Move
// with its collision and trigger messages. A plain stand-in, not a physics engine: boxes are
// axis-aligned, and a controller is a box of its height, 2 x radius and center.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>The world box that holds the collider, rotation and scale included.</summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 h = Vector3.Scale(size, transform.lossyScale) / 2f;
            Quaternion r = transform.rotation;
            Vector3 ext = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                Vector3 axis = Vector3.zero;
                axis[i] = h[i];
                axis = r * axis;
                ext = ext + new Vector3(Mathf.Abs(axis.x), Mathf.Abs(axis.y), Mathf.Abs(axis.z));
            }
            min = c - ext;
            max = c + ext;
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
    }

    public class CharacterController : Collider
    {
        const float Touch = 1e-4f;

        public float height = 2f;
        public float radius = 0.5f;
        public Vector3 center = Vector3.zero;
        readonly List<Collider> inside = new List<Collider>();

        /// <summary>Whether something blocked the last Move from below.</summary>
        public bool isGrounded { get; private set; }

        void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 h = new Vector3(radius, height / 2f, radius);
            min = c - h;
            max = c + h;
        }

        static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, int skip)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i != skip && (aMax[i] - bMin[i] <= Touch || bMax[i] - aMin[i] <= Touch))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Moves by motion: the vertical part first, then sideways, then forward. A
        /// non-trigger box blocks a part and is reported as OnControllerColliderHit; a trigger
        /// newly overlapped is reported as OnTriggerEnter.</summary>
        public void Move(Vector3 motion)
        {
            List<(BoxCollider box, Vector3 min, Vector3 max)> live = new List<(BoxCollider, Vector3, Vector3)>();
            foreach (BoxCollider box in Host.boxes)
            {
                if (box.enabled && box.gameObject.activeInHierarchy)
                {
                    box.Bounds(out Vector3 bMin, out Vector3 bMax);
                    live.Add((box, bMin, bMax));
                }
            }

            isGrounded = false;
            List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
            foreach (int a in new[] { 1, 0, 2 })
            {
                float d = motion[a];
                if (d == 0f)
                {
                    continue;
                }
                Bounds(out Vector3 min, out Vector3 max);
                float allowed = d;
                BoxCollider blocker = null;
                foreach ((BoxCollider box, Vector3 bMin, Vector3 bMax) in live)
                {
                    // A box counts when it lies ahead of the controller's centre on this axis and
                    // overlaps it on the other two; one already overlapped stops the move at once.
                    if (box.isTrigger || !Overlap(min, max, bMin, bMax, a) || (bMin[a] + bMax[a] - min[a] - max[a]) * d <= 0f)
                    {
                        continue;
                    }
                    float gap = d > 0f ? System.Math.Max(bMin[a] - max[a], 0f) : System.Math.Min(bMax[a] - min[a], 0f);
                    if (System.Math.Abs(gap) < System.Math.Abs(allowed))
                    {
                        allowed = gap;
                        blocker = box;
                    }
                }
                Vector3 step = Vector3.zero;
                step[a] = allowed;
                transform.position = transform.position + step;
                if (blocker != null)
                {
                    isGrounded |= a == 1 && d < 0f;
                    Vector3 normal = Vector3.zero;
                    normal[a] = d > 0f ? -1f : 1f;
                    Vector3 point = (min + max) / 2f + step;
                    point[a] = d > 0f ? max[a] + allowed : min[a] + allowed;
                    hits.Add(new ControllerColliderHit { collider = blocker, point = point, normal = normal, moveDirection = motion.normalized });
                }
            }
            foreach (ControllerColliderHit hit in hits)
            {
                Host.SendToObject(gameObject, "OnControllerColliderHit", hit);
            }

            Bounds(out Vector3 myMin, out Vector3 myMax);
            List<Collider> now = new List<Collider>();
            foreach ((BoxCollider box, Vector3 bMin, Vector3 bMax) in live)
            {
                if (box.isTrigger && box.enabled && box.gameObject.activeInHierarchy && Overlap(myMin, myMax, bMin, bMax, -1))
                {
                    now.Add(box);
                    if (!inside.Contains(box))
                    {
                        inside.Add(box);
                        Host.SendToObject(gameObject, "OnTriggerEnter", box);
                    }
                }
            }
            inside.RemoveAll(c => !now.Contains(c));
        }
    }
}
