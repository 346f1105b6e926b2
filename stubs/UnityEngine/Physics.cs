// A plain stand-in for the Unity engine: bodies, colliders as boxes along the world's axes, and a
// physics step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

// A body of mass 1 that the physics step moves.
public class Rigidbody : Component {

    public Vector3 velocity;
    internal Vector3 force;
    internal HashSet<Collider> touching = new HashSet<Collider> ();

    // Adds a force that the next physics step applies.
    public void AddForce (Vector3 force) {
        this.force += force;
    }
}

// A box of the given size around the object's position; bodies go through a trigger.
public class Collider : Component {

    public Vector3 size;
    public bool isTrigger;

    public Bounds bounds => new Bounds (transform.position, size);
}

public class CapsuleCollider : Collider {
}

public class BoxCollider : Collider {
}

public class Collision {

    public GameObject gameObject;

    public Transform transform => gameObject.transform;
}

public static class Physics {

    static IEnumerable<T> Active<T> () => GameObject.all.Where (o => o.activeSelf).Select (o => o.GetComponent<T> ()).Where (c => c != null).ToList ();

    // How far a reaches into b along each axis: all above 0 where they overlap.
    static Vector3 Depth (Bounds a, Bounds b) => new Vector3 (
        Math.Min (a.max.x - b.min.x, b.max.x - a.min.x),
        Math.Min (a.max.y - b.min.y, b.max.y - a.min.y),
        Math.Min (a.max.z - b.min.z, b.max.z - a.min.z));

    static float Least (Vector3 v) => Math.Min (v.x, Math.Min (v.y, v.z));

    // The box around the capsule is enough.
    public static bool CheckCapsule (Vector3 start, Vector3 end, float radius, int layerMask) {
        var box = new Bounds ((start + end) * 0.5f, new Vector3 (
            Math.Abs (end.x - start.x) + 2 * radius, Math.Abs (end.y - start.y) + 2 * radius, Math.Abs (end.z - start.z) + 2 * radius));
        return Active<Collider> ().Any (c => (layerMask & 1 << c.gameObject.layer) != 0 && Least (Depth (c.bounds, box)) > 0);
    }

    // Moves each body by gravity and its forces, pushes it out of each solid collider the shortest
    // way, stopping its speed into it, and sends both objects each contact's messages.
    public static void Simulate (float step) {
        foreach (var body in Active<Rigidbody> ()) {
            body.velocity += (new Vector3 (0, -9.81f, 0) + body.force) * step;
            body.force = new Vector3 ();
            body.transform.position += body.velocity * step;

            var own = body.GetComponent<Collider> ();
            var touching = new HashSet<Collider> ();
            foreach (var other in Active<Collider> ().Where (c => c != own)) {
                var depth = Depth (own.bounds, other.bounds);
                // Closer than a millimetre still touches.
                if (Least (depth) < -0.001f) {
                    continue;
                }
                touching.Add (other);
                if (other.isTrigger || Least (depth) <= 0) {
                    continue;
                }
                var push = new Vector3 ();
                Vector3 from = own.bounds.center, to = other.bounds.center;
                if (depth.y <= depth.x && depth.y <= depth.z) {
                    push.y = from.y < to.y ? -depth.y : depth.y;
                } else if (depth.x <= depth.z) {
                    push.x = from.x < to.x ? -depth.x : depth.x;
                } else {
                    push.z = from.z < to.z ? -depth.z : depth.z;
                }
                body.transform.position += push;
                var v = body.velocity;
                body.velocity = new Vector3 (push.x * v.x < 0 ? 0 : v.x, push.y * v.y < 0 ? 0 : v.y, push.z * v.z < 0 ? 0 : v.z);
            }

            foreach (var other in touching.Union (body.touching)) {
                bool began = !body.touching.Contains (other);
                if (other.isTrigger) {
                    if (began) {
                        other.gameObject.SendMessage ("OnTriggerEnter", own);
                        body.gameObject.SendMessage ("OnTriggerEnter", other);
                    }
                    continue;
                }
                string message = began ? "OnCollisionEnter" : touching.Contains (other) ? "OnCollisionStay" : "OnCollisionExit";
                other.gameObject.SendMessage (message, new Collision { gameObject = body.gameObject });
                body.gameObject.SendMessage (message, new Collision { gameObject = other.gameObject });
            }
            body.touching = touching;
        }
    }
}
