// Stand-in for the Unity engine's transforms and math types (UnityEngine): a tree with local and
// world position and scale, where SetParent keeps the world pose. Rotation is kept per object as
// Euler angles and does not turn the children.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get; private set; }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale (parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            // Parent rotation plays no part here, so children do not swing round a turned parent
            // as in Unity; only the parent's position and scale move them.
            get { return parent == null ? localPosition : parent.position + Vector3.Scale (parent.lossyScale, localPosition); }
            set { localPosition = parent == null ? value : Vector3.Unscale (value - parent.position, parent.lossyScale); }
        }

        public Vector3 eulerAngles
        {
            // Gives the local rotation's angles, while Unity's eulerAngles is the world rotation.
            get { return localRotation.eulerAngles; }
            set { localRotation = new Quaternion (value); }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        /// <summary> Moves under the new parent and keeps the world position and scale. </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            if (parent != null)
            {
                parent._children.Remove (this);
            }
            parent = newParent;
            if (parent != null)
            {
                parent._children.Add (this);
            }
            position = worldPosition;
            localScale = parent == null ? worldScale : Vector3.Unscale (worldScale, parent.lossyScale);
        }
    }

    /// <summary> The anchored position is the local x and y, as with anchors at the parent's centre. </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3 (value.x, value.y, localPosition.z); }
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2 (0f, 0f); }
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3 (v.x, v.y, 0f);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2 (v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3 (0f, 0f, 0f); }
        }

        public static Vector3 one
        {
            get { return new Vector3 (1f, 1f, 1f); }
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
        }

        internal static Vector3 Unscale(Vector3 a, Vector3 b)
        {
            return new Vector3 (a.x / b.x, a.y / b.y, a.z / b.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            // t is not clamped here, unlike Unity's Vector3.Lerp, which keeps it between 0 and 1.
            return a + (b - a) * t;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3 (a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3 (a.x / d, a.y / d, a.z / d);
        }
    }

    /// <summary> A rotation held as its Euler angles. </summary>
    public struct Quaternion
    {
        public Quaternion(Vector3 eulerAngles)
        {
            this.eulerAngles = eulerAngles;
        }

        public Vector3 eulerAngles { get; private set; }

        public static Quaternion identity
        {
            get { return new Quaternion (Vector3.zero); }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color (1f, 1f, 1f, 1f); }
        }

        public static Color gray
        {
            get { return new Color (0.5f, 0.5f, 0.5f, 1f); }
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            // t is not clamped here, unlike Unity's Color.Lerp.
            return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }
}
