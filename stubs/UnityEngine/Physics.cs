// Stand-in for the Unity 4 engine API (UnityEngine): a plain physics stand-in (rigidbodies moved by velocity and gravity, bounds contacts, joints that hold, a hinge on a fixed body that its connected body swings about, queries).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public float maxAngularVelocity = 7f;
		[NonSerialized] internal Vector3 mAcceleration;
		[NonSerialized] internal Vector3 mAngularAcceleration;

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}
		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void SetMaxAngularVelocity(float iValue) { maxAngularVelocity = iValue; }

		public void AddForce(Vector3 iForce) { AddForce(iForce, ForceMode.Force); }
		public void AddForce(float iX, float iY, float iZ) { AddForce(new Vector3(iX, iY, iZ), ForceMode.Force); }
		public void AddForce(float iX, float iY, float iZ, ForceMode iMode) { AddForce(new Vector3(iX, iY, iZ), iMode); }
		public void AddForce(Vector3 iForce, ForceMode iMode)
		{
			if (isKinematic)
			{
				return;
			}
			float m = mass > 0f ? mass : 1f;
			switch (iMode)
			{
				case ForceMode.Force: mAcceleration += iForce / m; break;
				case ForceMode.Acceleration: mAcceleration += iForce; break;
				case ForceMode.Impulse: velocity += iForce / m; break;
				default: velocity += iForce; break;
			}
		}

		public void AddRelativeForce(Vector3 iForce) { AddForce(transform.TransformDirection(iForce), ForceMode.Force); }
		public void AddRelativeForce(Vector3 iForce, ForceMode iMode) { AddForce(transform.TransformDirection(iForce), iMode); }
		public void AddRelativeForce(float iX, float iY, float iZ) { AddRelativeForce(new Vector3(iX, iY, iZ), ForceMode.Force); }
		public void AddRelativeForce(float iX, float iY, float iZ, ForceMode iMode) { AddRelativeForce(new Vector3(iX, iY, iZ), iMode); }

		public void AddTorque(Vector3 iTorque) { AddTorque(iTorque, ForceMode.Force); }
		public void AddTorque(float iX, float iY, float iZ) { AddTorque(new Vector3(iX, iY, iZ), ForceMode.Force); }
		public void AddTorque(float iX, float iY, float iZ, ForceMode iMode) { AddTorque(new Vector3(iX, iY, iZ), iMode); }
		public void AddTorque(Vector3 iTorque, ForceMode iMode)
		{
			if (isKinematic)
			{
				return;
			}
			float m = mass > 0f ? mass : 1f;
			switch (iMode)
			{
				// Torque in Force and Impulse modes is divided by mass here, unlike Unity, which
				// divides it by the body's inertia tensor, so a body's shape and size never change
				// how fast it spins up.
				case ForceMode.Force: mAngularAcceleration += iTorque / m; break;
				case ForceMode.Acceleration: mAngularAcceleration += iTorque; break;
				case ForceMode.Impulse: angularVelocity += iTorque / m; break;
				default: angularVelocity += iTorque; break;
			}
		}

		public void AddExplosionForce(float iForce, Vector3 iPosition, float iRadius) { AddExplosionForce(iForce, iPosition, iRadius, 0f, ForceMode.Force); }
		public void AddExplosionForce(float iForce, Vector3 iPosition, float iRadius, float iUpwards) { AddExplosionForce(iForce, iPosition, iRadius, iUpwards, ForceMode.Force); }
		public void AddExplosionForce(float iForce, Vector3 iPosition, float iRadius, float iUpwards, ForceMode iMode)
		{
			Vector3 centre = iPosition - Vector3.up * iUpwards;
			Vector3 d = position - centre;
			float dist = d.magnitude;
			if (iRadius > 0f && dist > iRadius)
			{
				return;
			}
			float factor = iRadius > 0f ? 1f - dist / iRadius : 1f;
			Vector3 dir = dist > 1E-05f ? d / dist : Vector3.up;
			AddForce(dir * iForce * factor, iMode);
		}

		internal void Integrate(float iDt)
		{
			if (isKinematic)
			{
				mAcceleration = Vector3.zero;
				mAngularAcceleration = Vector3.zero;
				return;
			}
			Vector3 v = velocity + mAcceleration * iDt;
			if (useGravity)
			{
				v += Physics.gravity * iDt;
			}
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			velocity = v * Mathf.Clamp01(1f - drag * iDt);
			Vector3 w = angularVelocity + mAngularAcceleration * iDt;
			w *= Mathf.Clamp01(1f - angularDrag * iDt);
			if (w.magnitude > maxAngularVelocity)
			{
				w = w.normalized * maxAngularVelocity;
			}
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
			angularVelocity = w;
			mAcceleration = Vector3.zero;
			mAngularAcceleration = Vector3.zero;
		}

		internal void Move(float iDt)
		{
			if (isKinematic)
			{
				return;
			}
			Vector3 v = velocity;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			velocity = v;
			if (v != Vector3.zero)
			{
				transform.position += v * iDt;
			}
			Vector3 w = angularVelocity;
			float speed = w.magnitude;
			if (speed > 1E-06f)
			{
				transform.rotation = Quaternion.AngleAxis(speed * iDt * Mathf.Rad2Deg, w / speed) * transform.rotation;
			}
		}
	}

	public class PhysicMaterial : Object
	{
		/// <summary>
		/// This stub never reads bounciness: a body that meets a collider only loses its velocity
		/// into it, unlike Unity, where a bouncy material makes it rebound.
		/// </summary>
		public float bounciness;
	}

	public class Collider : Component
	{
		internal bool mEnabled = true;
		public bool isTrigger;
		PhysicMaterial mMaterial;

		public bool enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		public PhysicMaterial material
		{
			get
			{
				if (mMaterial == null)
				{
					mMaterial = new PhysicMaterial();
				}
				return mMaterial;
			}
			set { mMaterial = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.mParent)
				{
					Rigidbody rb = t.mGameObject.GetComponent<Rigidbody>();
					if (rb != null)
					{
						return rb;
					}
				}
				return null;
			}
		}

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }


		internal static Bounds BoxBounds(Transform iTransform, Vector3 iCenter, Vector3 iHalf)
		{
			Bounds b = new Bounds(iTransform.TransformPoint(iCenter), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -iHalf.x : iHalf.x, (i & 2) == 0 ? -iHalf.y : iHalf.y, (i & 4) == 0 ? -iHalf.z : iHalf.z);
				b.Encapsulate(iTransform.TransformPoint(iCenter + corner));
			}
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return BoxBounds(transform, center, size * 0.5f); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		public override Bounds bounds
		{
			get
			{
				Vector3 half = new Vector3(radius, radius, radius);
				half[Mathf.Clamp(direction, 0, 2)] = Mathf.Max(height * 0.5f, radius);
				return BoxBounds(transform, center, half);
			}
		}
	}

	public struct ContactPoint
	{
		internal Vector3 mPoint;
		internal Vector3 mNormal;
		internal Collider mThis;
		internal Collider mOther;

		public Vector3 point { get { return mPoint; } }
		public Vector3 normal { get { return mNormal; } }
		public Collider thisCollider { get { return mThis; } }
		public Collider otherCollider { get { return mOther; } }
	}

	public class Collision
	{
		internal Collider mCollider;
		internal Rigidbody mRigidbody;
		internal Vector3 mRelativeVelocity;
		internal ContactPoint[] mContacts = new ContactPoint[0];

		public Collider collider { get { return mCollider; } }
		public Rigidbody rigidbody { get { return mRigidbody; } }
		public GameObject gameObject { get { return mRigidbody != null ? mRigidbody.gameObject : mCollider.gameObject; } }
		public Transform transform { get { return mRigidbody != null ? mRigidbody.transform : mCollider.transform; } }
		public Vector3 relativeVelocity { get { return mRelativeVelocity; } }
		public ContactPoint[] contacts { get { return mContacts; } }
	}

	public struct RaycastHit
	{
		internal Vector3 mPoint;
		internal Vector3 mNormal;
		internal float mDistance;
		internal Collider mCollider;

		public Vector3 point { get { return mPoint; } set { mPoint = value; } }
		public Vector3 normal { get { return mNormal; } set { mNormal = value; } }
		public float distance { get { return mDistance; } set { mDistance = value; } }
		public Collider collider { get { return mCollider; } }
		public Rigidbody rigidbody { get { return mCollider != null ? mCollider.attachedRigidbody : null; } }
		public Transform transform { get { return mCollider != null ? mCollider.transform : null; } }
	}

	public struct LayerMask
	{
		int mMask;

		public int value { get { return mMask; } set { mMask = value; } }
		public static implicit operator int(LayerMask iMask) { return iMask.mMask; }
		public static implicit operator LayerMask(int iMask)
		{
			LayerMask m = new LayerMask();
			m.mMask = iMask;
			return m;
		}
	}

	public enum ConfigurableJointMotion
	{
		Locked,
		Limited,
		Free
	}

	public struct JointLimits
	{
		public float min;
		public float max;
		public float minBounce;
		public float maxBounce;
	}

	public struct SoftJointLimit
	{
		public float limit;
		public float spring;
		public float damper;
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
	}

	public class Joint : Component
	{
		Rigidbody mConnectedBody;
		public float breakForce = float.PositiveInfinity;
		/// <summary>
		/// Only breakForce is tested when joints are solved; breakTorque is never read, so no twist
		/// breaks a joint here, unlike Unity.
		/// </summary>
		public float breakTorque = float.PositiveInfinity;
		public Vector3 axis = Vector3.right;
		public Vector3 anchor;
		[NonSerialized] internal Rigidbody mOffsetBody;
		[NonSerialized] internal Vector3 mOffset;
		[NonSerialized] internal Quaternion mRelativeRotation;

		public Rigidbody connectedBody
		{
			get { return mConnectedBody; }
			set
			{
				mConnectedBody = value;
				mOffsetBody = null;
				CaptureOffset();
			}
		}

		internal void CaptureOffset()
		{
			Rigidbody own = Object.IsNull(mGameObject) ? null : mGameObject.GetComponent<Rigidbody>();
			if (Object.IsNull(own) || Object.IsNull(mConnectedBody))
			{
				return;
			}
			Quaternion inv = Quaternion.Inverse(mConnectedBody.rotation);
			mOffset = inv * (own.position - mConnectedBody.position);
			mRelativeRotation = inv * own.rotation;
			mOffsetBody = mConnectedBody;
		}

		[NonSerialized] internal bool mBroken;

		internal virtual bool KeepsPosition { get { return true; } }
		internal virtual bool KeepsRotation { get { return false; } }
	}

	public class FixedJoint : Joint
	{
		internal override bool KeepsRotation { get { return true; } }
	}

	public class HingeJoint : Joint
	{
		/// <summary>
		/// Limits, spring and useLimits are never read in this stub, so a hinge swings freely,
		/// unlike Unity, where they stop it at its limits or pull it toward a target angle.
		/// </summary>
		public JointLimits limits;
		public JointSpring spring;
		public bool useLimits;

		public float angle
		{
			get
			{
				Rigidbody own = GetComponent<Rigidbody>();
				if (Object.IsNull(own) || Object.IsNull(connectedBody) || mOffsetBody == null)
				{
					return 0f;
				}
				Quaternion q = Quaternion.Inverse(mRelativeRotation) * (Quaternion.Inverse(connectedBody.rotation) * own.rotation);
				Vector3 a = axis.normalized;
				float deg = 2f * Mathf.Atan2(q.x * a.x + q.y * a.y + q.z * a.z, q.w) * Mathf.Rad2Deg;
				return Mathf.Repeat(deg + 180f, 360f) - 180f;
			}
		}
	}

	public class SpringJoint : Joint
	{
		/// <summary>
		/// Spring and damper are never read: a spring joint holds its body rigidly at the captured
		/// offset, unlike Unity, where it pulls toward the anchor with a spring force and lets it
		/// stretch.
		/// </summary>
		public float spring = 2f;
		public float damper = 0.2f;
	}

	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion yMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularYMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularZMotion = ConfigurableJointMotion.Free;
		public SoftJointLimit angularZLimit;

		/// <summary>
		/// Any axis that is not Free, Limited included, holds the whole position here, and
		/// angularZLimit is never read, unlike Unity, where a Limited axis moves freely up to its
		/// limit.
		/// </summary>
		internal override bool KeepsPosition
		{
			get { return xMotion != ConfigurableJointMotion.Free || yMotion != ConfigurableJointMotion.Free || zMotion != ConfigurableJointMotion.Free; }
		}
		internal override bool KeepsRotation
		{
			get { return angularXMotion == ConfigurableJointMotion.Locked && angularYMotion == ConfigurableJointMotion.Locked && angularZMotion == ConfigurableJointMotion.Locked; }
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		struct Contact
		{
			public Collider a;
			public Collider b;
			public bool trigger;
			public int apart;
		}

		// A collision goes on while its colliders are apart for no more than this many steps, as the
		// engine keeps a resting contact: a body pushed back out of a wall, or jostled off it by its
		// joints, still touches it.
		const int RestingSteps = 3;

		// The default physic material's dynamic friction.
		const float Friction = 0.6f;

		static Dictionary<long, Contact> sContacts = new Dictionary<long, Contact>();

		static long Key(Collider a, Collider b)
		{
			int x = Math.Min(a.mID, b.mID), y = Math.Max(a.mID, b.mID);
			return ((long)x << 32) | (uint)y;
		}

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			sContacts.Clear();
		}

		static void Gather(List<Rigidbody> oBodies, List<Collider> oColliders, List<Joint> oJoints)
		{
			foreach (GameObject go in EngineHost.AllGameObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.mComponents)
				{
					if (c.mDestroyed)
					{
						continue;
					}
					if (c is Rigidbody && oBodies != null)
					{
						oBodies.Add((Rigidbody)c);
					}
					else if (c is Collider && ((Collider)c).mEnabled)
					{
						oColliders.Add((Collider)c);
					}
					else if (c is Joint && oJoints != null)
					{
						oJoints.Add((Joint)c);
					}
				}
			}
		}

		internal static void Simulate(float iDt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Collider> colliders = new List<Collider>();
			List<Joint> joints = new List<Joint>();
			Gather(bodies, colliders, joints);
			foreach (Rigidbody rb in bodies)
			{
				rb.Integrate(iDt);
			}
			ShareVelocities(bodies);
			Dictionary<Collider, Rigidbody> owners = new Dictionary<Collider, Rigidbody>();
			foreach (Collider c in colliders)
			{
				owners[c] = c.attachedRigidbody;
			}
			foreach (Rigidbody rb in bodies)
			{
				Vector3 from = rb.position;
				rb.Move(iDt);
				StopAtFirstCollider(rb, from, owners);
			}
			HashSet<Joint> done = new HashSet<Joint>();
			Dictionary<Rigidbody, List<Joint>> byOwner = new Dictionary<Rigidbody, List<Joint>>();
			foreach (Joint j in joints)
			{
				Rigidbody own = j.mGameObject.GetComponent<Rigidbody>();
				if (own == null)
				{
					continue;
				}
				List<Joint> list;
				if (!byOwner.TryGetValue(own, out list))
				{
					list = new List<Joint>();
					byOwner[own] = list;
				}
				list.Add(j);
			}
			foreach (Joint j in joints)
			{
				SolveJoint(j, iDt, done, byOwner, 0);
			}
			DetectContacts(colliders, iDt);
		}

		// As with the engine's continuous collision detection, a body that moves farther in a step
		// than its own size stops at the first collider on its path (a little inside it, so that
		// they touch), instead of passing it.
		static void StopAtFirstCollider(Rigidbody iBody, Vector3 iFrom, Dictionary<Collider, Rigidbody> iOwners)
		{
			// This runs for every body on every step, unlike Unity, where bodies use discrete
			// detection and only those whose collision detection mode is set to continuous are
			// stopped this way.
			Vector3 step = iBody.position - iFrom;
			Bounds own = new Bounds();
			bool hasCollider = false;
			foreach (KeyValuePair<Collider, Rigidbody> pair in iOwners)
			{
				if (pair.Value == (object)iBody)
				{
					if (hasCollider)
					{
						own.Encapsulate(pair.Key.bounds);
					}
					else
					{
						own = pair.Key.bounds;
					}
					hasCollider = true;
				}
			}
			float distance = step.magnitude;
			if (!hasCollider || distance <= Mathf.Min(own.size.x, own.size.y))
			{
				return;
			}
			own.center -= step;
			Ray path = new Ray(own.center, step);
			Rigidbody root = JointRoot(iBody);
			float nearest = distance;
			foreach (KeyValuePair<Collider, Rigidbody> pair in iOwners)
			{
				Bounds other = pair.Key.bounds;
				if (pair.Value == (object)iBody || (pair.Value != null && JointRoot(pair.Value) == (object)root) || other.Intersects(own))
				{
					continue;
				}
				other.extents += own.extents;
				float d;
				if (other.IntersectRay(path, out d) && d < nearest)
				{
					nearest = d;
				}
			}
			if (nearest < distance)
			{
				iBody.position = iFrom + step * (Mathf.Min(nearest + 0.01f, distance) / distance);
			}
		}

		static void SolveJoint(Joint iJoint, float iDt, HashSet<Joint> iDone, Dictionary<Rigidbody, List<Joint>> iByOwner, int iDepth)
		{
			if (iDone.Contains(iJoint) || iDepth > 32)
			{
				return;
			}
			iDone.Add(iJoint);
			Rigidbody body = iJoint.connectedBody;
			// A joint with no connected body is skipped and holds nothing, unlike Unity, where a
			// null connectedBody fixes the joint to a point in the world.
			if (iJoint.mDestroyed || iJoint.mBroken || Object.IsNull(body) || !body.mGameObject.activeInHierarchy)
			{
				return;
			}
			List<Joint> parents;
			if (iByOwner.TryGetValue(body, out parents))
			{
				foreach (Joint p in parents)
				{
					SolveJoint(p, iDt, iDone, iByOwner, iDepth + 1);
				}
			}
			Rigidbody own = iJoint.mGameObject.GetComponent<Rigidbody>();
			if (own == null || !iJoint.KeepsPosition)
			{
				return;
			}
			if (iJoint.mOffsetBody != body)
			{
				iJoint.CaptureOffset();
				return;
			}
			if (iJoint is HingeJoint && own.isKinematic && !body.isKinematic)
			{
				SwingAbout((HingeJoint)iJoint, own, body);
				return;
			}
			if (own.isKinematic && !body.isKinematic)
			{
				Quaternion bodyRot = iJoint.KeepsRotation ? own.rotation * Quaternion.Inverse(iJoint.mRelativeRotation) : body.rotation;
				if (iJoint.KeepsRotation)
				{
					body.rotation = bodyRot;
				}
				body.position = own.position - bodyRot * iJoint.mOffset;
				body.velocity = own.velocity;
				return;
			}
			Vector3 target = body.position + body.rotation * iJoint.mOffset;
			Vector3 delta = target - own.position;
			float force = own.mass * delta.magnitude / (iDt * iDt);
			if (force > iJoint.breakForce)
			{
				Messages.SendToObject(iJoint.mGameObject, "OnJointBreak", force, true);
				iJoint.mBroken = true;
				Object.Destroy(iJoint);
				return;
			}
			own.position = target;
			if (iJoint.KeepsRotation)
			{
				own.rotation = body.rotation * iJoint.mRelativeRotation;
				own.angularVelocity = body.angularVelocity;
			}
			if (!own.isKinematic)
			{
				own.velocity = body.velocity;
			}
		}

		// A hinge on a fixed body: the connected body keeps its arm from the anchor, turns with it about the
		// axis, and keeps only the velocity along its circle.
		static void SwingAbout(HingeJoint iHinge, Rigidbody iOwn, Rigidbody iBody)
		{
			Vector3 axis = iHinge.axis.normalized;
			Vector3 arm = -(Quaternion.Inverse(iHinge.mRelativeRotation) * iHinge.mOffset) - iHinge.anchor;
			float along = Vector3.Dot(arm, axis);
			Vector3 startArm = arm - axis * along;
			Vector3 pivot = iOwn.position + iOwn.rotation * iHinge.anchor;
			Vector3 nowArm = Quaternion.Inverse(iOwn.rotation) * (iBody.position - pivot);
			nowArm -= axis * Vector3.Dot(nowArm, axis);
			if (nowArm.sqrMagnitude < 1E-10f || startArm.sqrMagnitude < 1E-10f)
			{
				return;
			}
			nowArm = nowArm.normalized * startArm.magnitude;
			float angle = Mathf.Atan2(Vector3.Dot(Vector3.Cross(startArm, nowArm), axis), Vector3.Dot(startArm, nowArm)) * Mathf.Rad2Deg;
			iBody.position = pivot + iOwn.rotation * (nowArm + axis * along);
			iBody.rotation = iOwn.rotation * Quaternion.AngleAxis(angle, axis) * Quaternion.Inverse(iHinge.mRelativeRotation);
			Vector3 tangent = iOwn.rotation * Vector3.Cross(axis, nowArm).normalized;
			iBody.velocity = tangent * Vector3.Dot(iBody.velocity, tangent);
		}

		static void DetectContacts(List<Collider> iColliders, float iDt)
		{
			int n = iColliders.Count;
			Bounds[] bounds = new Bounds[n];
			Rigidbody[] bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++)
			{
				// Contacts come from axis-aligned bounds padded by 0.001 on each side, not from
				// the colliders' shapes, unlike Unity: a sphere and a box touch here as soon as
				// their boxes meet.
				bounds[i] = iColliders[i].bounds;
				bounds[i].extents += Vector3.one * 0.001f;
				bodies[i] = iColliders[i].attachedRigidbody;
			}
			Dictionary<long, Contact> current = new Dictionary<long, Contact>();
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					Rigidbody ra = bodies[i], rb = bodies[j];
					if ((ra == null && rb == null) || (ra != null && ra == (object)rb))
					{
						continue;
					}
					if (!bounds[i].Intersects(bounds[j]) || Jointed(ra, rb) || Jointed(rb, ra))
					{
						continue;
					}
					Collider a = iColliders[i], b = iColliders[j];
					long key = Key(a, b);
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic)))
					{
						continue;
					}
					Contact c;
					c.a = a;
					c.b = b;
					c.trigger = trigger;
					c.apart = 0;
					current[key] = c;
				}
			}
			Dictionary<long, Contact> previous = sContacts;
			sContacts = current;
			foreach (KeyValuePair<long, Contact> pair in previous)
			{
				Contact c = pair.Value;
				if (!c.trigger && c.apart < RestingSteps && !current.ContainsKey(pair.Key) && !Object.IsNull(c.a) && !Object.IsNull(c.b) && c.a.mEnabled && c.b.mEnabled)
				{
					c.apart++;
					current[pair.Key] = c;
				}
			}
			foreach (KeyValuePair<long, Contact> pair in current)
			{
				Contact c = pair.Value;
				if (c.apart > 0)
				{
					continue;
				}
				Contact old;
				bool stay = previous.TryGetValue(pair.Key, out old) && old.trigger == c.trigger;
				if (c.trigger)
				{
					SendTrigger(c.a, c.b, stay ? "OnTriggerStay" : "OnTriggerEnter");
				}
				else
				{
					SendCollision(c.a, c.b, stay ? "OnCollisionStay" : "OnCollisionEnter", true);
				}
			}
			foreach (KeyValuePair<long, Contact> pair in previous)
			{
				Contact c = pair.Value;
				Contact now;
				if (current.TryGetValue(pair.Key, out now) && now.trigger == c.trigger)
				{
					continue;
				}
				if (Object.IsNull(c.a) || Object.IsNull(c.b))
				{
					continue;
				}
				if (c.trigger)
				{
					SendTrigger(c.a, c.b, "OnTriggerExit");
				}
				else
				{
					SendCollision(c.a, c.b, "OnCollisionExit", false);
				}
			}
			PushOutOfStatic(current, iDt);
		}

		// Bodies joined by a joint do not collide with each other (Unity's default).
		static bool Jointed(Rigidbody iOwner, Rigidbody iOther)
		{
			if (iOwner == null || iOther == null)
			{
				return false;
			}
			foreach (Component c in iOwner.mGameObject.mComponents)
			{
				Joint j = c as Joint;
				if (j != null && !j.mDestroyed && j.connectedBody == (object)iOther)
				{
					return true;
				}
			}
			return false;
		}

		// Bodies held together by joints move as one mass: each gets the group's mass-weighted velocity.
		static Dictionary<Rigidbody, List<Rigidbody>> Groups(List<Rigidbody> iBodies)
		{
			Dictionary<Rigidbody, List<Rigidbody>> groups = new Dictionary<Rigidbody, List<Rigidbody>>();
			foreach (Rigidbody rb in iBodies)
			{
				Rigidbody root = JointRoot(rb);
				List<Rigidbody> members;
				if (!groups.TryGetValue(root, out members))
				{
					members = new List<Rigidbody>();
					groups[root] = members;
				}
				members.Add(rb);
			}
			return groups;
		}

		static void ShareVelocities(List<Rigidbody> iBodies)
		{
			foreach (List<Rigidbody> members in Groups(iBodies).Values)
			{
				if (members.Count < 2)
				{
					continue;
				}
				Vector3 momentum = Vector3.zero;
				float mass = 0f;
				bool kinematic = false;
				foreach (Rigidbody rb in members)
				{
					kinematic |= rb.isKinematic;
					momentum += rb.velocity * rb.mass;
					mass += rb.mass;
				}
				if (kinematic || mass <= 0f)
				{
					continue;
				}
				foreach (Rigidbody rb in members)
				{
					rb.velocity = momentum / mass;
				}
			}
		}

		// The body a joint owner hangs from, up its chain of holding joints.
		static Rigidbody JointRoot(Rigidbody iBody)
		{
			for (int i = 0; i < 16 && iBody != null; i++)
			{
				Rigidbody next = null;
				foreach (Component c in iBody.mGameObject.mComponents)
				{
					Joint j = c as Joint;
					if (j != null && !j.mDestroyed && !j.mBroken && j.KeepsPosition && !Object.IsNull(j.connectedBody))
					{
						next = j.connectedBody;
						break;
					}
				}
				if (next == null)
				{
					break;
				}
				iBody = next;
			}
			return iBody;
		}

		// No solver: a moving body that overlaps a static (or kinematic) collider is pushed back out along
		// the smaller of the x/y overlaps, and its velocity into that collider is dropped.
		static void PushOutOfStatic(Dictionary<long, Contact> iContacts, float iDt)
		{
			Dictionary<Rigidbody, Vector3> pushes = new Dictionary<Rigidbody, Vector3>();
			Dictionary<Rigidbody, Rigidbody> carriers = new Dictionary<Rigidbody, Rigidbody>();
			foreach (Contact c in iContacts.Values)
			{
				if (c.trigger || Object.IsNull(c.a) || Object.IsNull(c.b))
				{
					continue;
				}
				Rigidbody ra = c.a.attachedRigidbody, rb = c.b.attachedRigidbody;
				bool da = ra != null && !ra.isKinematic, db = rb != null && !rb.isKinematic;
				if (da && db)
				{
					// Of two moving bodies, the lighter rests on the heavier as on a still one.
					da = ra.mass < rb.mass;
					db = rb.mass < ra.mass;
				}
				// Two moving bodies of equal mass are both left where they are and may overlap,
				// unlike Unity, which separates them; their collision messages were still sent.
				if (da == db)
				{
					continue;
				}
				Collider dyn = da ? c.a : c.b, stat = da ? c.b : c.a;
				Rigidbody root = JointRoot(da ? ra : rb);
				Rigidbody other = da ? rb : ra;
				if (Object.IsNull(root) || root.isKinematic || (other != null && (other == (object)root || JointRoot(other) == (object)root)))
				{
					continue;
				}
				Bounds bd = dyn.bounds, bs = stat.bounds;
				float ox = Mathf.Min(bd.max.x, bs.max.x) - Mathf.Max(bd.min.x, bs.min.x);
				float oy = Mathf.Min(bd.max.y, bs.max.y) - Mathf.Max(bd.min.y, bs.min.y);
				if (ox <= 0f || oy <= 0f)
				{
					continue;
				}
				Vector3 push = ox < oy ? new Vector3(bd.center.x < bs.center.x ? -ox : ox, 0f, 0f) : new Vector3(0f, bd.center.y < bs.center.y ? -oy : oy, 0f);
				Vector3 sum;
				if (pushes.TryGetValue(root, out sum))
				{
					push = new Vector3(Mathf.Abs(push.x) > Mathf.Abs(sum.x) ? push.x : sum.x, Mathf.Abs(push.y) > Mathf.Abs(sum.y) ? push.y : sum.y, 0f);
				}
				pushes[root] = push;
				if (push.y > 0f && other != null && !other.isKinematic)
				{
					carriers[root] = other;
				}
			}
			if (pushes.Count == 0)
			{
				return;
			}
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Collider> unused = new List<Collider>();
			Gather(bodies, unused, null);
			Dictionary<Rigidbody, List<Rigidbody>> groups = Groups(bodies);
			foreach (KeyValuePair<Rigidbody, Vector3> pair in pushes)
			{
				Vector3 push = pair.Value;
				pair.Key.position += push;
				List<Rigidbody> members;
				if (!groups.TryGetValue(pair.Key, out members))
				{
					members = new List<Rigidbody> { pair.Key };
				}
				Rigidbody carrier;
				carriers.TryGetValue(pair.Key, out carrier);
				foreach (Rigidbody body in members)
				{
					Vector3 v = body.velocity;
					// A body resting on a moving one moves on with it, as friction holds it.
					if (carrier != null && push.y > 0f)
					{
						v.x = carrier.velocity.x;
					}
					// On a still one, the default material's friction slows its sliding along it.
					else if (push.y > 0f)
					{
						v.x = Mathf.Sign(v.x) * Mathf.Max(0f, Mathf.Abs(v.x) - Friction * gravity.magnitude * iDt);
					}
					if (push.x != 0f && v.x * push.x < 0f)
					{
						v.x = 0f;
					}
					if (push.y != 0f && v.y * push.y < 0f)
					{
						v.y = 0f;
					}
					body.velocity = v;
				}
			}
		}

		static void SendToOwners(Collider iCollider, string iMessage, object iArg)
		{
			if (Object.IsNull(iCollider))
			{
				return;
			}
			GameObject go = iCollider.mGameObject;
			Messages.SendToObject(go, iMessage, iArg, true);
			Rigidbody rb = iCollider.attachedRigidbody;
			if (rb != null && rb.mGameObject != go && !rb.mDestroyed)
			{
				Messages.SendToObject(rb.mGameObject, iMessage, iArg, true);
			}
		}

		static void SendTrigger(Collider iA, Collider iB, string iMessage)
		{
			SendToOwners(iA, iMessage, iB);
			SendToOwners(iB, iMessage, iA);
		}

		static void SendCollision(Collider iA, Collider iB, string iMessage, bool iWithContacts)
		{
			Collision forA = MakeCollision(iA, iB, iWithContacts);
			Collision forB = MakeCollision(iB, iA, iWithContacts);
			SendToOwners(iA, iMessage, forA);
			SendToOwners(iB, iMessage, forB);
		}

		static Collision MakeCollision(Collider iThis, Collider iOther, bool iWithContacts)
		{
			Collision c = new Collision();
			c.mCollider = iOther;
			c.mRigidbody = iOther.attachedRigidbody;
			Rigidbody own = iThis.attachedRigidbody;
			Vector3 vThis = own != null ? own.velocity : Vector3.zero;
			Vector3 vOther = c.mRigidbody != null ? c.mRigidbody.velocity : Vector3.zero;
			c.mRelativeVelocity = vOther - vThis;
			if (iWithContacts)
			{
				Bounds a = iThis.bounds, b = iOther.bounds;
				Vector3 lo = Vector3.Max(a.min, b.min), hi = Vector3.Min(a.max, b.max);
				// Each collision carries one contact point, at the centre of the two bounds'
				// overlap, with a normal from the other collider's centre toward this one's,
				// unlike Unity, which reports points on the shapes' surfaces with surface normals.
				ContactPoint p = new ContactPoint();
				p.mPoint = (lo + hi) * 0.5f;
				Vector3 n = a.center - b.center;
				p.mNormal = n == Vector3.zero ? Vector3.up : n.normalized;
				p.mThis = iThis;
				p.mOther = iOther;
				c.mContacts = new ContactPoint[] { p };
			}
			return c;
		}

		internal static RaycastHit MakeHit(Collider iCollider, Ray iRay, float iDistance)
		{
			RaycastHit hit = new RaycastHit();
			hit.mCollider = iCollider;
			hit.mDistance = iDistance;
			hit.mPoint = iRay.GetPoint(iDistance);
			// The hit normal is always the reverse of the ray's direction, unlike Unity, which
			// gives the normal of the surface that was hit.
			hit.mNormal = -iRay.direction;
			return hit;
		}

		static bool InMask(Collider iCollider, int iMask)
		{
			return (iMask & (1 << iCollider.mGameObject.layer)) != 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 iOrigin, Vector3 iDirection, float iDistance, int iLayerMask)
		{
			Ray ray = new Ray(iOrigin, iDirection);
			List<Collider> colliders = new List<Collider>();
			Gather(null, colliders, null);
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in colliders)
			{
				float d;
				// Rays are tested against each collider's axis-aligned bounds, not its shape,
				// unlike Unity, so a ray that passes close to a sphere but inside its bounding box
				// still hits it.
				if (InMask(c, iLayerMask) && c.bounds.IntersectRay(ray, out d) && d <= iDistance)
				{
					hits.Add(MakeHit(c, ray, d));
				}
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}

		public static bool Raycast(Vector3 iOrigin, Vector3 iDirection) { RaycastHit h; return Raycast(iOrigin, iDirection, out h, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 iOrigin, Vector3 iDirection, float iDistance) { RaycastHit h; return Raycast(iOrigin, iDirection, out h, iDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 iOrigin, Vector3 iDirection, float iDistance, int iLayerMask) { RaycastHit h; return Raycast(iOrigin, iDirection, out h, iDistance, iLayerMask); }
		public static bool Raycast(Vector3 iOrigin, Vector3 iDirection, out RaycastHit oHit) { return Raycast(iOrigin, iDirection, out oHit, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 iOrigin, Vector3 iDirection, out RaycastHit oHit, float iDistance) { return Raycast(iOrigin, iDirection, out oHit, iDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 iOrigin, Vector3 iDirection, out RaycastHit oHit, float iDistance, int iLayerMask)
		{
			RaycastHit[] hits = RaycastAll(iOrigin, iDirection, iDistance, iLayerMask);
			oHit = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
		public static bool Raycast(Ray iRay) { RaycastHit h; return Raycast(iRay.origin, iRay.direction, out h, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray iRay, out RaycastHit oHit) { return Raycast(iRay.origin, iRay.direction, out oHit, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray iRay, out RaycastHit oHit, float iDistance) { return Raycast(iRay.origin, iRay.direction, out oHit, iDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray iRay, out RaycastHit oHit, float iDistance, int iLayerMask) { return Raycast(iRay.origin, iRay.direction, out oHit, iDistance, iLayerMask); }

		public static Collider[] OverlapSphere(Vector3 iPosition, float iRadius) { return OverlapSphere(iPosition, iRadius, -1); }
		public static Collider[] OverlapSphere(Vector3 iPosition, float iRadius, int iLayerMask)
		{
			List<Collider> colliders = new List<Collider>();
			Gather(null, colliders, null);
			List<Collider> found = new List<Collider>();
			foreach (Collider c in colliders)
			{
				if (InMask(c, iLayerMask) && (c.bounds.ClosestPoint(iPosition) - iPosition).sqrMagnitude <= iRadius * iRadius)
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}
	}
}
