// Stand-in for Unity's engine (not Unity's code): plain physics on flat ground at y = 0, wheel colliders that steer,
// brake and slide, box triggers; meshes, renderers and gizmos as far as the scripts read them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic;
		public RigidbodyInterpolation interpolation;
		public Vector3 centerOfMass;
		internal Vector3 force;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddRelativeForce (float x, float y, float z) { force += rotation * new Vector3 (x, y, z); }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	// a box round the object's position, axis-aligned
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public struct JointSpring
	{
		public float spring, damper;
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
	}

	public struct WheelHit
	{
		public Vector3 point, normal;
		public float sidewaysSlip;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f, mass = 20, steerAngle, motorTorque, brakeTorque, suspensionDistance = 0.3f;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
		internal float slip;
		public float rpm { get; internal set; }

		public bool GetGroundHit (out WheelHit hit)
		{
			Vector3 p = transform.position;
			hit = new WheelHit ();
			hit.point = new Vector3 (p.x, 0, p.z);
			hit.normal = Vector3.up;
			hit.sidewaysSlip = slip;
			return p.y - radius <= suspensionDistance;
		}
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public Bounds bounds;

		public void Clear () { verts = new Vector3[0]; triangles = new int[0]; colors = new Color[0]; }

		public Vector3[] vertices {
			get { return verts; }
			set {
				verts = value;
				if (value.Length == 0)
					return;
				Vector3 min = value [0], max = value [0];
				foreach (Vector3 v in value) {
					min = new Vector3 (Math.Min (min.x, v.x), Math.Min (min.y, v.y), Math.Min (min.z, v.z));
					max = new Vector3 (Math.Max (max.x, v.x), Math.Max (max.y, v.y), Math.Max (max.z, v.z));
				}
				bounds.extents = (max - min) / 2;
			}
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Material : Object { }

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	// the editor draws gizmos; here they print
	public static class Gizmos
	{
		public static void DrawSphere (Vector3 center, float radius) { Engine.Log ("Gizmo sphere at " + center + " radius " + radius); }
	}

	internal static class Physics
	{
		internal static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>> ();

		static Rigidbody Body (Component c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t.rigidbody != null)
					return t.rigidbody;
			return null;
		}

		internal static void Step ()
		{
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody rb in Engine.live.ToArray ().Select (g => g.rigidbody).Where (r => r != null && !r.isKinematic)) {
				Vector3 v = rb.velocity + rb.force * (dt / rb.mass);
				rb.force = Vector3.zero;
				v.y -= 9.81f * dt;
				WheelCollider[] wheels = rb.GetComponentsInChildren (typeof(WheelCollider)).Cast<WheelCollider> ().ToArray ();
				if (wheels.Length > 0)
					v = Drive (rb, wheels, v, dt);
				rb.position += v * dt;
				float bottom = wheels.Length > 0 ? wheels.Min (w => w.transform.position.y - w.radius) : rb.position.y;
				if (bottom < 0) {
					rb.position -= new Vector3 (0, bottom, 0);
					v.y = Math.Max (v.y, 0);
				}
				rb.velocity = v;
			}
			Triggers ();
		}

		// the body rolls along its wheels' heading and turns round the circle that the front wheels' steerAngle and the
		// wheelbase give; in a turn it slides outwards a little, the more the harder the turn; brakeTorque slows it
		static Vector3 Drive (Rigidbody rb, WheelCollider[] wheels, Vector3 v, float dt)
		{
			Vector3 fwd = wheels [0].transform.rotation * Vector3.forward;
			fwd = new Vector3 (fwd.x, 0, fwd.z).normalized;
			Vector3 right = Vector3.Cross (Vector3.up, fwd);
			float vf = Vector3.Dot (v, fwd), vl = Vector3.Dot (v, right);
			float brake = wheels.Sum (w => w.brakeTorque) / rb.mass * 8 * dt;
			vf = Math.Abs (vf) <= brake ? 0 : vf - Mathf.Sign (vf) * brake;
			vf -= vf * 0.2f * dt;
			float steer = wheels.Select (w => w.steerAngle).OrderByDescending (s => Math.Abs (s)).First ();
			float wheelbase = Math.Max (wheels.Max (w => Vector3.Dot (w.transform.position, fwd)) - wheels.Min (w => Vector3.Dot (w.transform.position, fwd)), 0.5f);
			float turn = vf * Mathf.Tan (steer * Mathf.Deg2Rad) / wheelbase;
			vl += (-0.25f * turn * Math.Abs (vf) - vl) * 0.2f;
			Quaternion yaw = Quaternion.AngleAxis (turn * dt * Mathf.Rad2Deg, Vector3.up);
			rb.rotation = yaw * rb.rotation;
			fwd = yaw * fwd;
			foreach (WheelCollider w in wheels) {
				w.rpm = vf / (2 * Mathf.PI * w.radius) * 60;
				w.slip = vl;
			}
			return fwd * vf + Vector3.Cross (Vector3.up, fwd) * vl + new Vector3 (0, v.y, 0);
		}

		static bool Overlap (BoxCollider a, BoxCollider b)
		{
			Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) / 2;
			return Math.Abs (d.x) < s.x && Math.Abs (d.y) < s.y && Math.Abs (d.z) < s.z;
		}

		// a trigger calls OnTriggerEnter(other) on its scripts the first step another body's collider overlaps it
		static void Triggers ()
		{
			BoxCollider[] all = Engine.live.ToArray ().SelectMany (g => g.components.OfType<BoxCollider> ()).ToArray ();
			BoxCollider[] bodies = all.Where (c => !c.isTrigger && Body (c) != null).ToArray ();
			foreach (BoxCollider t in all.Where (c => c.isTrigger))
				foreach (BoxCollider c in bodies) {
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider> (t, c);
					if (!Overlap (t, c))
						touching.Remove (pair);
					else if (touching.Add (pair))
						foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour> ().ToArray ())
							Engine.Send (b, "OnTriggerEnter", c);
				}
		}
	}
}
