// Stand-in for UnityEngine's CharacterController: Move shifts the object, stands it on the ground it sinks into
// and reports each collider it then touches.
using System.Linq;

namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f, height = 2f;
        public bool isGrounded { get; private set; }

        public override Bounds bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(center), e = new Vector3(radius, height / 2, radius);
                return new Bounds { min = c - e, max = c + e };
            }
        }

        public void Move(Vector3 motion)
        {
            transform.position += motion;
            Bounds b = bounds;
            Collider[] hits = Engine.FindAll<Collider>(false).Where(x => x.Live && x != this && !x.isTrigger && x.bounds.Intersects(b)).ToArray();
            // Grounded when moving down onto a collider whose top is below the middle; it stands on that top.
            float ground = hits.Where(c => c.bounds.max.y < b.center.y).Select(c => c.bounds.max.y).DefaultIfEmpty(float.NegativeInfinity).Max();
            isGrounded = motion.y <= 0 && ground > float.NegativeInfinity;
            if (isGrounded) transform.position += new Vector3(0, ground - b.min.y, 0);
            foreach (Collider c in hits)
                Engine.SendToAll(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = c, moveDirection = motion.normalized });
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
    }
}
