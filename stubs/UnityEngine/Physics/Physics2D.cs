// Stand-in for UnityEngine's 2D collider types (no Unity here): types the 2D listener receives; no 2D simulation runs.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public struct ContactPoint2D
    {
        internal Vector2 m_Point;
        public Vector2 point => m_Point;
    }

    public class Collision2D
    {
        internal Collider2D m_Collider;
        internal ContactPoint2D[] m_Contacts = new ContactPoint2D[0];
        public Collider2D collider => m_Collider;
        public ContactPoint2D[] contacts => m_Contacts;
    }
}
