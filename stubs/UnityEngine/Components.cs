// Stands in for Unity's built-in components and assets: Camera, colliders, renderers, Material, Light, audio, particles, Animator, textures, TextAsset.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float depth, nearClipPlane = 0.3f, farClipPlane = 1000f, fieldOfView = 60f, orthographicSize = 5f;
		public int cullingMask = -1;
		public bool orthographic;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect = new Rect(0, 0, 1, 1);

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public static Camera main
		{
			get
			{
				foreach (GameObject g in World.objects.ToArray())
					if (g.tag == "MainCamera" && g.activeInHierarchy)
						foreach (Component c in g.comps) if (c is Camera cam && cam.enabled && !cam.destroyed) return cam;
				return null;
			}
		}
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { return pixelHeight > 0 ? pixelWidth / pixelHeight : 1f; } }

		// Half extents of the view at distance 1 (perspective) or in world units (orthographic).
		Vector2 Half(float z) { float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z; return new Vector2(h * aspect, h); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 h = Half(v.z);
			return transform.position + transform.rotation * new Vector3((v.x * 2 - 1) * h.x, (v.y * 2 - 1) * h.y, v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = Half(l.z);
			return new Vector3(h.x != 0 ? (l.x / h.x + 1) / 2 : 0.5f, h.y != 0 ? (l.y / h.y + 1) / 2 : 0.5f, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, 1f));
			return orthographic ? new Ray(near - transform.forward, transform.forward) : new Ray(transform.position, near - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
	}

	public class GUILayer : Behaviour { }

	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f, range = 10f, spotAngle = 30f;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		internal virtual bool Intersect(Vector3 origin, Vector3 dir, out float t) { t = 0; return false; }
		public bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			if (!Intersect(o, d, out float t)) return false;
			Vector3 p = transform.TransformPoint(o + d * t);
			float dist = Vector3.Distance(p, ray.origin);
			if (dist > distance) return false;
			// The normal is the reversed ray direction in this stub, unlike Unity, which gives the
			// surface normal at the hit point.
			hit = new RaycastHit { point = p, distance = dist, collider = this, normal = -ray.direction };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override bool Intersect(Vector3 o, Vector3 d, out float t)
		{
			float tmin = 0, tmax = float.PositiveInfinity;
			t = 0;
			for (int i = 0; i < 3; i++)
			{
				float lo = center[i] - size[i] / 2, hi = center[i] + size[i] / 2;
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo || o[i] > hi) return false; continue; }
				float a = (lo - o[i]) / d[i], b = (hi - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(a, b)); tmax = Math.Min(tmax, Math.Max(a, b));
				if (tmin > tmax) return false;
			}
			t = tmin;
			return tmin > 0;
		}
	}
	/// <summary>
	/// MeshCollider keeps the base Intersect, so a Raycast against it never hits in this stub,
	/// unlike Unity, which tests the mesh.
	/// </summary>
	public class MeshCollider : Collider { }

	public class Renderer : Component
	{
		public bool enabled = true, castShadows = true, receiveShadows = true;
		public int lightmapIndex = -1;
		public Material sharedMaterial;
		Material own;
		/// <summary>
		/// Here isVisible means enabled and active in the hierarchy. In Unity it means a camera
		/// actually sees the renderer.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Material material
		{
			get { return own ?? (own = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null)); }
			set { own = sharedMaterial = value; }
		}
		/// <summary>
		/// This stub returns and sets only the first material slot. Unity's materials covers every
		/// slot of the renderer.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
		public Material[] sharedMaterials { get { return sharedMaterial != null ? new[] { sharedMaterial } : new Material[0]; } set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Shader : Object
	{
		/// <summary>
		/// Find returns a new shader for any name in this stub, unlike Unity, which gives null for
		/// a shader it can't find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
		internal override void AfterClone(Object source) { props = new Dictionary<string, object>(props); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string name, Color c) { props[name] = c; }
		public Color GetColor(string name) { return props.TryGetValue(name, out object v) && v is Color c ? c : Color.white; }
		public void SetFloat(string name, float f) { props[name] = f; }
		public float GetFloat(string name) { return props.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		public void SetTexture(string name, Texture t) { props[name] = t; }
		public Texture GetTexture(string name) { return props.TryGetValue(name, out object v) ? v as Texture : null; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// ReadPixels and Apply do nothing in this stub, unlike Unity, which copies screen pixels
		/// into the texture and uploads the changes.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		// Reads the size from a PNG header; other data leaves an 8x8 texture, as Unity does for images it can't read.
		public bool LoadImage(byte[] data)
		{
			bool png = data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			width = png ? (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19] : 8;
			height = png ? (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23] : 8;
			return png;
		}
		public void Apply() { }
	}

	public class TextAsset : Object
	{
		byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes, string name) { data = bytes; this.name = name; }
		public byte[] bytes { get { return data; } }
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	// Plays against the virtual clock: isPlaying stays true for the clip's length unless looping.
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1f, pitch = 1f, time;
		public bool isPlaying { get; private set; }
		public void Play() { time = 0; isPlaying = clip != null; }
		public void Stop() { isPlaying = false; time = 0; }
		public void Pause() { isPlaying = false; }
		internal override void OnEnabled() { if (playOnAwake && clip != null) Play(); }
		internal override void Tick(float dt)
		{
			if (!isPlaying) return;
			time += dt * pitch;
			if (time >= clip.length) { if (loop && clip.length > 0) time %= clip.length; else Stop(); }
		}
	}

	public sealed class ParticleSystem : Component
	{
		public float duration = 5f, time;
		public bool loop = true, playOnAwake = true;
		public bool emit = true;
		bool playing, paused;
		public bool isPlaying { get { return playing && !paused; } }
		public bool isPaused { get { return paused; } }
		public bool isStopped { get { return !playing; } }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { playing = true; paused = false; emit = true; ForChildren(withChildren, p => p.Play(false)); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { playing = false; time = 0; ForChildren(withChildren, p => p.Stop(false)); }
		public void Pause() { paused = true; }
		/// <summary>
		/// Clear does nothing here, since this stub keeps no particles. Unity removes the live
		/// particles.
		/// </summary>
		public void Clear() { }
		void ForChildren(bool withChildren, Action<ParticleSystem> act)
		{
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) act(p);
		}
		internal override void OnAwake() { if (playOnAwake) playing = true; }
		internal override void Tick(float dt)
		{
			if (!isPlaying) return;
			time += dt;
			if (time >= duration) { if (loop) time %= duration; else playing = false; }
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true;
	}

	public sealed class Animator : Behaviour
	{
		public float speed = 1f;
		/// <summary>
		/// These Play overloads and Update do nothing in this stub, unlike Unity's Animator, which
		/// switches or advances the state machine.
		/// </summary>
		public void Play(string stateName) { }
		public void Play(string stateName, int layer) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
		public void Update(float deltaTime) { }
	}

}
