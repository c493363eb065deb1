// Stand-in for the Unity engine: a plain physics of boxes, controller spheres, rigidbodies and joints.
// Boxes follow their transform (a rotated box is a slope); a character controller is a sphere.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum ConfigurableJointMotion { Locked, Limited, Free }

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Vector3 moveDirection { get; internal set; }
	}

	public struct SoftJointLimit
	{
		public float limit { get; set; }
	}

	public class Collider : Component
	{
		public bool isTrigger { get; set; }

		/// <summary>The rigidbody on this object or the nearest parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
					if (body) return body;
				}
				return null;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Vector3 min, max;
			Bounds(out min, out max);
			for (int i = 0; i < 3; i++) position[i] = Mathf.Clamp(position[i], min[i], max[i]);
			return position;
		}

		internal virtual Vector3 ClosestPoint(Vector3 point) { return transform.position; }
		internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
		/// <summary>
		/// Colliders of any type without an override have point bounds and are never hit by rays.
		/// Unity's sphere, capsule and mesh colliders have their own volume.
		/// </summary>
		internal virtual bool RayHit(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			return false;
		}
		internal virtual bool NearSphere(Vector3 centre, float radius) { return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		Vector3 Centre { get { return transform.TransformPoint(center); } }

		Vector3 Half
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
			}
		}

		Vector3 ToLocal(Vector3 point) { return Quaternion.Inverse(transform.rotation) * (point - Centre); }

		internal override Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 local = ToLocal(point);
			Vector3 half = Half;
			for (int i = 0; i < 3; i++) local[i] = Mathf.Clamp(local[i], -half[i], half[i]);
			return Centre + transform.rotation * local;
		}

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 half = Half;
			Quaternion r = transform.rotation;
			Vector3 extent = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				Vector3 axis = Vector3.zero;
				axis[i] = half[i];
				Vector3 a = r * axis;
				extent += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
			}
			min = Centre - extent;
			max = Centre + extent;
		}

		/// <summary>A ray that starts inside the box does not hit it.</summary>
		internal override bool RayHit(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 o = ToLocal(origin);
			Vector3 d = Quaternion.Inverse(transform.rotation) * direction;
			Vector3 half = Half;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 nearNormal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (Math.Abs(o[i]) > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - o[i]) / d[i];
				float t2 = (half[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > near)
				{
					near = t1;
					nearNormal = Vector3.zero;
					nearNormal[i] = d[i] > 0 ? -1f : 1f;
				}
				far = Math.Min(far, t2);
				if (near > far) return false;
			}
			if (near < 0f) return false;
			distance = near;
			normal = transform.rotation * nearNormal;
			return true;
		}

		internal override bool NearSphere(Vector3 centre, float radius)
		{
			return Vector3.Distance(ClosestPoint(centre), centre) <= radius;
		}

		/// <summary>How a sphere touching the box is pushed out: along the normal by depth (negative when only touching).</summary>
		internal bool SphereContact(Vector3 centre, float radius, out Vector3 point, out Vector3 normal, out float depth)
		{
			point = ClosestPoint(centre);
			Vector3 d = centre - point;
			float distance = d.magnitude;
			normal = Vector3.zero;
			depth = 0f;
			if (distance > radius + 0.001f) return false;
			if (distance > 1e-6f)
			{
				normal = d / distance;
				depth = radius - distance;
				return true;
			}
			Vector3 local = ToLocal(centre);
			Vector3 half = Half;
			int axis = 0;
			for (int i = 1; i < 3; i++)
			{
				if (half[i] - Math.Abs(local[i]) < half[axis] - Math.Abs(local[axis])) axis = i;
			}
			Vector3 n = Vector3.zero;
			n[axis] = local[axis] < 0 ? -1f : 1f;
			normal = transform.rotation * n;
			depth = half[axis] - Math.Abs(local[axis]) + radius;
			return true;
		}
	}

	public sealed class CharacterController : Collider
	{
		/// <summary>
		/// The controller is a single sphere with no height, slope limit or step offset, unlike
		/// Unity's capsule-shaped CharacterController.
		/// </summary>
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		Vector3 Centre { get { return transform.TransformPoint(center); } }

		internal override Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 d = point - Centre;
			return d.magnitude <= radius ? point : Centre + d.normalized * radius;
		}

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			min = Centre - Vector3.one * radius;
			max = Centre + Vector3.one * radius;
		}

		internal override bool RayHit(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			Vector3 m = origin - Centre;
			float c = Vector3.Dot(m, m) - radius * radius;
			if (c <= 0f) return false;
			float b = Vector3.Dot(m, direction);
			float discriminant = b * b - c;
			if (b > 0f || discriminant < 0f) return false;
			distance = -b - (float)Math.Sqrt(discriminant);
			normal = (origin + direction * distance - Centre).normalized;
			return true;
		}

		internal override bool NearSphere(Vector3 centre, float radius)
		{
			return Vector3.Distance(Centre, centre) <= radius + this.radius;
		}

		/// <summary>
		/// Moves, then pushes the sphere out of solid boxes along the closest-point normal; each box touched
		/// gets OnControllerColliderHit, and a normal that points up counts as Below.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			Vector3 offset = Centre - start;
			Vector3 position = start + motion;
			CollisionFlags flags = CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			HashSet<Collider> touched = new HashSet<Collider>();
			for (int pass = 0; pass < 4; pass++)
			{
				bool pushed = false;
				foreach (Collider c in Physics.Colliders())
				{
					// Only solid box colliders block the controller here. Unity's controller is
					// stopped by every non-trigger collider.
					BoxCollider box = c as BoxCollider;
					if (box == null || box.isTrigger || box.gameObject == gameObject || Physics.Ignored(this, box)) continue;
					Vector3 point, normal;
					float depth;
					if (!box.SphereContact(position + offset, radius, out point, out normal, out depth)) continue;
					if (depth > 0f)
					{
						position += normal * depth;
						pushed = true;
					}
					flags |= normal.y > 0.01f ? CollisionFlags.Below : normal.y < -0.01f ? CollisionFlags.Above : CollisionFlags.Sides;
					if (touched.Add(box))
					{
						hits.Add(new ControllerColliderHit { collider = box, normal = normal, moveDirection = motion.normalized });
					}
				}
				if (!pushed) break;
			}
			transform.position = position;
			velocity = Time.deltaTime > 0f ? (position - start) / Time.deltaTime : Vector3.zero;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			foreach (ControllerColliderHit hit in hits) Engine.Send(gameObject, "OnControllerColliderHit", hit);
			return flags;
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Bodies only move and never turn in this stub, so freezeRotation has no effect. There is
		/// also no drag. Unity rotates bodies and applies drag and angularDrag.
		/// </summary>
		Vector3 speed;
		internal Vector3 force;
		internal bool sleeping;

		public Vector3 velocity
		{
			get { return speed; }
			set { speed = value; sleeping = false; }
		}
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
		public float mass { get; set; } = 1f;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			sleeping = false;
			switch (mode)
			{
				case ForceMode.Force: this.force += force; break;
				case ForceMode.Acceleration: this.force += force * mass; break;
				case ForceMode.Impulse: speed += force / mass; break;
				case ForceMode.VelocityChange: speed += force; break;
			}
		}

		/// <summary>Pushes away from the explosion, lowered by upwardsModifier, falling off to 0 at the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			float distance = Vector3.Distance(ClosestPointOnBounds(explosionPosition), explosionPosition);
			if (explosionRadius > 0f && distance > explosionRadius) return;
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			AddForce((transform.position - from).normalized * explosionForce * falloff, mode);
		}

		/// <summary>A sleeping body stays put until a force or a velocity wakes it.</summary>
		public void Sleep()
		{
			// A body put to sleep here wakes only through AddForce or setting velocity. Unity also
			// wakes it when something hits it.
			sleeping = true;
			speed = Vector3.zero;
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Vector3 min, max;
			if (!BodyBounds(out min, out max)) return transform.position;
			Vector3 p = position;
			for (int i = 0; i < 3; i++) p[i] = Mathf.Clamp(p[i], min[i], max[i]);
			return p;
		}

		internal bool BodyBounds(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
			bool any = false;
			foreach (Component c in gameObject.components)
			{
				Collider collider = c as Collider;
				if (collider == null || collider.destroyed) continue;
				Vector3 a, b;
				collider.Bounds(out a, out b);
				if (!any)
				{
					min = a;
					max = b;
					any = true;
				}
				for (int i = 0; i < 3; i++)
				{
					min[i] = Math.Min(min[i], a[i]);
					max[i] = Math.Max(max[i], b[i]);
				}
			}
			return any;
		}
	}

	public class Joint : Component
	{
		public Vector3 anchor { get; set; }
		public Vector3 axis { get; set; } = Vector3.right;
		public Rigidbody connectedBody { get; set; }
	}

	/// <summary>Keeps the connected body within linearLimit of the anchor.</summary>
	public class ConfigurableJoint : Joint
	{
		public SoftJointLimit linearLimit { get; set; }
		public ConfigurableJointMotion xMotion { get; set; }
		public ConfigurableJointMotion yMotion { get; set; }
		public ConfigurableJointMotion zMotion { get; set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = ~(1 << 2);

		static HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();
		static HashSet<KeyValuePair<Collider, Collider>> triggerPairs = new HashSet<KeyValuePair<Collider, Collider>>();
		static HashSet<KeyValuePair<Collider, Collider>> contactPairs = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.active) continue;
				foreach (Component c in go.components)
				{
					Collider collider = c as Collider;
					if (collider != null && !collider.destroyed) list.Add(collider);
				}
			}
			return list;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			ignored.Add(new KeyValuePair<Collider, Collider>(collider1, collider2));
			ignored.Add(new KeyValuePair<Collider, Collider>(collider2, collider1));
		}

		internal static bool Ignored(Collider a, Collider b) { return ignored.Contains(new KeyValuePair<Collider, Collider>(a, b)); }

		/// <summary>Hits triggers too, skips a collider the ray starts in, and honours the layer mask.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				float d;
				Vector3 normal;
				if (c.RayHit(origin, dir, out d, out normal) && d <= distance)
				{
					distance = d;
					hitInfo = new RaycastHit { point = origin + dir * d, normal = normal, distance = d, collider = c };
					found = true;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().FindAll(c => c.NearSphere(position, radius)).ToArray();
		}

		static bool BoundsOverlap(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax);
			b.Bounds(out bmin, out bmax);
			for (int i = 0; i < 3; i++)
			{
				if (amax[i] <= bmin[i] || bmax[i] <= amin[i]) return false;
			}
			return true;
		}

		static bool Touching(Collider trigger, Collider other)
		{
			CharacterController controller = other as CharacterController;
			if (controller != null) return trigger.NearSphere(controller.transform.TransformPoint(controller.center), controller.radius);
			return BoundsOverlap(trigger, other);
		}

		/// <summary>Moves the bodies, stops them on solid colliders, keeps joints in their limit, then sends the trigger messages.</summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			List<Collider> colliders = Colliders();
			HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody body = go.active ? go.GetComponent<Rigidbody>() : null;
				if (!body || body.isKinematic || body.sleeping) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				body.velocity += body.force / body.mass * dt;
				body.force = Vector3.zero;
				body.transform.position += body.velocity * dt;
				Collider own = go.GetComponent<Collider>();
				if (own == null || own.isTrigger) continue;
				foreach (Collider other in colliders)
				{
					if (other.isTrigger || other.attachedRigidbody == body || Ignored(own, other)) continue;
					Vector3 point;
					if (PushOut(body, own, other, out point))
					{
						contacts.Add(new KeyValuePair<Collider, Collider>(own, other));
						// Only OnCollisionEnter is sent, and only on the first step a pair
						// touches. Unity also sends OnCollisionStay and OnCollisionExit.
						if (!contactPairs.Contains(new KeyValuePair<Collider, Collider>(own, other)))
						{
							ContactPoint[] at = { new ContactPoint { point = point } };
							Engine.Send(go, "OnCollisionEnter", new Collision { collider = other, contacts = at });
							Engine.Send(other.gameObject, "OnCollisionEnter", new Collision { collider = own, contacts = at });
						}
					}
				}
			}
			contactPairs = contacts;
			foreach (GameObject go in Engine.objects.ToArray())
			{
				// Only the first ConfigurableJoint on an object is applied. Other joint types do
				// nothing.
				ConfigurableJoint joint = go.active ? go.GetComponent<ConfigurableJoint>() : null;
				if (joint && joint.connectedBody && !joint.connectedBody.isKinematic) KeepInLimit(joint);
			}
			SendTriggers(colliders);
		}

		/// <summary>
		/// The overlap is judged on axis-aligned bounds and pushed out along the shallowest axis,
		/// so a rotated box acts as its bounding box. Unity collides the real shapes.
		/// </summary>
		static bool PushOut(Rigidbody body, Collider own, Collider other, out Vector3 point)
		{
			Vector3 amin, amax, bmin, bmax;
			own.Bounds(out amin, out amax);
			other.Bounds(out bmin, out bmax);
			point = Vector3.zero;
			int axis = -1;
			float least = float.PositiveInfinity, push = 0f;
			for (int i = 0; i < 3; i++)
			{
				float up = bmax[i] - amin[i], down = amax[i] - bmin[i];
				if (up <= 0f || down <= 0f) return false;
				float depth = Math.Min(up, down);
				if (depth < least)
				{
					least = depth;
					axis = i;
					push = up < down ? up : -down;
				}
				point[i] = (Math.Max(amin[i], bmin[i]) + Math.Min(amax[i], bmax[i])) * 0.5f;
			}
			Vector3 move = Vector3.zero;
			move[axis] = push;
			body.transform.position += move;
			Vector3 v = body.velocity;
			if (v[axis] * push < 0f) v[axis] = 0f;
			body.velocity = v;
			return true;
		}

		static void KeepInLimit(ConfigurableJoint joint)
		{
			// Only xMotion is checked, and the limit is kept as a distance in every direction.
			// Unity applies each axis's motion setting on its own.
			if (joint.xMotion != ConfigurableJointMotion.Limited) return;
			Rigidbody body = joint.connectedBody;
			Vector3 anchor = joint.transform.TransformPoint(joint.anchor);
			Vector3 d = body.transform.position - anchor;
			float limit = joint.linearLimit.limit;
			if (d.magnitude <= limit) return;
			Vector3 n = d.normalized;
			body.transform.position = anchor + n * limit;
			float outward = Vector3.Dot(body.velocity, n);
			if (outward > 0f) body.velocity -= n * outward;
		}

		static void SendTriggers(List<Collider> colliders)
		{
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Collider trigger in colliders)
			{
				// Only box colliders work as triggers here. In Unity, every collider type can be a
				// trigger.
				if (!(trigger is BoxCollider) || !trigger.isTrigger) continue;
				foreach (Collider other in colliders)
				{
					if (other == trigger || other.gameObject == trigger.gameObject || Ignored(trigger, other)) continue;
					if (!(other is CharacterController) && other.attachedRigidbody == null) continue;
					if (Touching(trigger, other)) now.Add(new KeyValuePair<Collider, Collider>(trigger, other));
				}
			}
			foreach (KeyValuePair<Collider, Collider> pair in now)
			{
				string message = triggerPairs.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
				Engine.Send(pair.Key.gameObject, message, pair.Value);
				Engine.Send(pair.Value.gameObject, message, pair.Key);
			}
			foreach (KeyValuePair<Collider, Collider> pair in triggerPairs)
			{
				if (now.Contains(pair) || !pair.Key || !pair.Value) continue;
				Engine.Send(pair.Key.gameObject, "OnTriggerExit", pair.Value);
				Engine.Send(pair.Value.gameObject, "OnTriggerExit", pair.Key);
			}
			triggerPairs = now;
		}

		internal static void Reset()
		{
			ignored.Clear();
			triggerPairs.Clear();
			contactPairs.Clear();
		}
	}
}
