// Stand-in for the Unity engine, not Unity's code: 2D physics as axis-aligned boxes on layers, with ray casts and overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        int _value;

        public static implicit operator int(LayerMask mask) => mask._value;
        public static implicit operator LayerMask(int value) => new LayerMask { _value = value };
    }

    public struct ContactFilter2D
    {
        internal bool _useLayerMask;
        internal LayerMask _layerMask;

        public void SetLayerMask(LayerMask layerMask)
        {
            _useLayerMask = true;
            _layerMask = layerMask;
        }
    }

    public class Collision2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>A box of its size, centred on its object's world position, on its object's layer.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// Ignores the transform's scale and has no offset, both of which Unity applies.
        /// </summary>
        internal Vector2 min => (Vector2)transform.position + size * -0.5f;
        internal Vector2 max => (Vector2)transform.position + size * 0.5f;

        internal static IEnumerable<BoxCollider2D> All()
        {
            return Engine.Scene.Where(o => o.activeInHierarchy).SelectMany(o => o._components.OfType<BoxCollider2D>()).Where(b => b.enabled);
        }

        internal bool OnLayers(int layerMask) => (layerMask & 1 << gameObject.layer) != 0;

        internal bool Overlaps(BoxCollider2D other)
        {
            return min.x < other.max.x && other.min.x < max.x && min.y < other.max.y && other.min.y < max.y;
        }

        /// <summary>Counts the other boxes overlapping this one, on the filter's layers, and puts as many as fit into results.</summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            BoxCollider2D[] others = All().Where(b => b != this && Overlaps(b) && (!contactFilter._useLayerMask || b.OnLayers(contactFilter._layerMask))).ToArray();
            Array.Copy(others, results, Math.Min(others.Length, results.Length));
            // Counts every overlap, even past results' length; Unity's returns only how many it
            // placed.
            return others.Length;
        }
    }

    public static class Physics2D
    {
        /// <summary>The nearest box on the mask's layers that the ray enters within the distance; one it starts inside is hit at 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            if (direction.magnitude > 0)
            {
                direction = direction * (1 / direction.magnitude);
            }
            RaycastHit2D nearest = new RaycastHit2D();
            foreach (BoxCollider2D box in BoxCollider2D.All().Where(b => b.OnLayers(layerMask)))
            {
                float enter = 0, exit = distance;
                if (Clip(origin.x, direction.x, box.min.x, box.max.x, ref enter, ref exit) && Clip(origin.y, direction.y, box.min.y, box.max.y, ref enter, ref exit)
                    && enter <= exit && (nearest.collider == null || enter < nearest.distance))
                {
                    nearest = new RaycastHit2D { collider = box, distance = enter };
                }
            }
            return nearest;
        }

        /// <summary>Narrows the part of the ray that lies between min and max on one axis.</summary>
        static bool Clip(float origin, float direction, float min, float max, ref float enter, ref float exit)
        {
            if (direction == 0)
            {
                return origin > min && origin < max;
            }
            float near = (min - origin) / direction, far = (max - origin) / direction;
            enter = Math.Max(enter, Math.Min(near, far));
            exit = Math.Min(exit, Math.Max(near, far));
            return true;
        }
    }
}
