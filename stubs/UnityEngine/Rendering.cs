// Engine stand-in: renderers, materials, meshes, texts, cameras, animations and sound sources, only
// what the game's scripts call. Nothing is drawn; PlayerLoop's "screen" command prints what would be.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Color color
		{
			get { Color c; return m_Colors.TryGetValue("_Color", out c) ? c : Color.white; }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string property, Color value) { m_Colors[property] = value; }
		public void SetFloat(string property, float value) { m_Floats[property] = value; }
		public void SetTexture(string property, Texture value) { m_Textures[property] = value; }

		public Texture GetTexture(string property)
		{
			Texture t;
			return m_Textures.TryGetValue(property, out t) ? t : null;
		}

		internal Material Clone()
		{
			Material m = new Material();
			m.name = name + " (Instance)";
			foreach (KeyValuePair<string, Color> kv in m_Colors) m.m_Colors[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, float> kv in m_Floats) m.m_Floats[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, Texture> kv in m_Textures) m.m_Textures[kv.Key] = kv.Value;
			return m;
		}
	}

	/// <summary>
	/// sharedMaterial may be shared between renderers; reading material makes this renderer its own
	/// copy first, as the engine does.
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		private Material m_Material;
		private bool m_bInstanced;

		public Material sharedMaterial
		{
			get { return m_Material; }
			set { m_Material = value; m_bInstanced = false; }
		}

		public Material material
		{
			get
			{
				if (!m_bInstanced)
				{
					m_Material = m_Material == null ? new Material() : m_Material.Clone();
					m_bInstanced = true;
				}
				return m_Material;
			}
			set { m_Material = value; m_bInstanced = true; }
		}
	}

	public class Mesh : Object
	{
		private Vector2[] m_UV = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };

		public Vector2[] uv
		{
			get { return (Vector2[])m_UV.Clone(); }
			set { m_UV = (Vector2[])value.Clone(); }
		}
	}

	public class MeshFilter : Component
	{
		private Mesh m_Mesh;

		public Mesh mesh
		{
			get { return m_Mesh ?? (m_Mesh = new Mesh()); }
			set { m_Mesh = value; }
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	/// <summary>
	/// A screen text; its transform's x and y are viewport coordinates from 0 to 1.
	/// </summary>
	public class GUIText : Behaviour
	{
		public string text;
	}

	public class Camera : Behaviour
	{
	}

	/// <summary>
	/// Every clip runs for a quarter of a second. A clip starts from the pose that the object's
	/// descendants had when the scene was built, so parts that a script moved away come back; a
	/// clip whose name begins with "out" leaves them out of view.
	/// </summary>
	public class Animation : Behaviour
	{
		internal const double CLIP_LENGTH = 0.25;
		internal string m_strClip = string.Empty;
		private double m_dEnd = -1;
		private readonly List<KeyValuePair<Transform, Vector3>> m_Pose = new List<KeyValuePair<Transform, Vector3>>();

		public bool isPlaying
		{
			get { return m_dEnd > PlayerLoop.s_dTime; }
		}

		public bool Play(string clip)
		{
			foreach (KeyValuePair<Transform, Vector3> kv in m_Pose) kv.Key.localPosition = kv.Value;
			if (clip.StartsWith("out"))
			{
				foreach (Transform child in transform.m_Children) child.localPosition += new Vector3(100, 0, 0);
			}
			m_strClip = clip;
			m_dEnd = PlayerLoop.s_dTime + CLIP_LENGTH;
			return true;
		}

		public void Rewind(string clip)
		{
			if (clip == m_strClip && isPlaying) m_dEnd = PlayerLoop.s_dTime + CLIP_LENGTH;
		}

		public void Stop()
		{
			m_dEnd = -1;
		}

		internal void CapturePose(Transform t)
		{
			foreach (Transform child in t.m_Children)
			{
				m_Pose.Add(new KeyValuePair<Transform, Vector3>(child, child.localPosition));
				CapturePose(child);
			}
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// Plays nothing; it remembers what it was asked to play.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		internal bool m_bPlaying;
		internal readonly List<string> m_Played = new List<string>();

		public void Play()
		{
			m_bPlaying = true;
			if (clip) m_Played.Add(clip.name);
		}

		public void Pause()
		{
			m_bPlaying = false;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			m_Played.Add(oneShot.name);
		}
	}
}
