// Stand-in for the Unity 4 engine API (UnityEngine): rendering and particle state holders (Renderer, Material, LineRenderer, particles); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		internal bool mEnabled = true;
		Material mMaterial;

		public bool enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}
		public Material material
		{
			get
			{
				if (mMaterial == null)
				{
					mMaterial = new Material();
				}
				return mMaterial;
			}
			set { mMaterial = value; }
		}
	}

	public class LineRenderer : Renderer
	{
		/// <summary>
		/// These do nothing in this stub, whereas Unity sets the drawn line's vertex count,
		/// positions and colours.
		/// </summary>
		public void SetVertexCount(int iCount) { }
		public void SetPosition(int iIndex, Vector3 iPosition) { }
		public void SetColors(Color iStart, Color iEnd) { }
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public float lifetime;
		}

		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public float startLifetime = 5f;
		public Color startColor = Color.white;
		public float gravityModifier;
		public bool loop = true;
		[System.NonSerialized] List<Particle> mParticles = new List<Particle>();

		public int particleCount { get { return mParticles.Count; } }

		/// <summary>
		/// Play does nothing here, and emitted particles never move or age; Unity starts the system
		/// and updates its particles every frame.
		/// </summary>
		public void Play() { }
		public void Emit(int iCount)
		{
			for (int i = 0; i < iCount; i++)
			{
				Particle p = new Particle();
				p.lifetime = startLifetime;
				mParticles.Add(p);
			}
		}
		public int GetParticles(Particle[] oParticles)
		{
			int n = System.Math.Min(oParticles.Length, mParticles.Count);
			mParticles.CopyTo(0, oParticles, 0, n);
			return n;
		}
		public void SetParticles(Particle[] iParticles, int iSize)
		{
			mParticles.Clear();
			for (int i = 0; i < iSize && i < iParticles.Length; i++)
			{
				mParticles.Add(iParticles[i]);
			}
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
		public static implicit operator Color32(Color c)
		{
			return new Color32((byte)Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.a) * 255f));
		}
	}

	public class ParticleEmitter : Component
	{
		internal bool mEnabled = true;
		public bool emit = true;
		public float minEmission = 10f;
		public float maxEmission = 10f;

		public bool enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}
	}

	public class ParticleAnimator : Component
	{
		public bool doesAnimateColor = true;
	}
}
