// Stand-in for Unity's rendering, audio and animation components: they hold their properties and draw or play nothing,
// except Camera, which does real projection maths, and AudioSource.isPlaying, true for the clip's length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
		public bool orthographic;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect { get; set; } = Screen.width / (float)Screen.height;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public static Camera main { get { var go = GameObject.FindGameObjectWithTag("MainCamera"); return go != null ? go.GetComponent<Camera>() : null; } }
		public static Camera current => main;
		public static Camera[] allCameras => Object.FindObjectsOfType<Camera>();
		public Matrix4x4 worldToCameraMatrix => transform.worldToLocalMatrix;
		public void Render() { }
		public void ResetAspect() => aspect = Screen.width / (float)Screen.height;

		float HalfHeight(float dist) => orthographic ? orthographicSize : dist * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		public Ray ViewportPointToRay(Vector3 p)
		{
			float x = (p.x * 2 - 1), y = (p.y * 2 - 1);
			if (orthographic)
			{
				var o = transform.TransformPointNoScale(new Vector3(x * orthographicSize * aspect, y * orthographicSize, nearClipPlane));
				return new Ray(o, transform.forward);
			}
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			var dir = transform.rotation * new Vector3(x * h * aspect, y * h, 1);
			return new Ray(transform.position + dir.normalized * 0, dir);
		}
		public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float h = HalfHeight(p.z), x = (p.x * 2 - 1) * h * aspect, y = (p.y * 2 - 1) * h;
			return transform.position + transform.rotation * new Vector3(x, y, p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			var l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float h = HalfHeight(l.z);
			if (h == 0) h = 1e-6f;
			return new Vector3(l.x / (h * aspect) * 0.5f + 0.5f, l.y / h * 0.5f + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) => ViewportToScreenPoint(WorldToViewportPoint(w));
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
	}
	internal static class TransformExt
	{
		internal static Vector3 TransformPointNoScale(this Transform t, Vector3 p) => t.position + t.rotation * p;
	}

	public enum LightType { Spot, Directional, Point }
	public enum LightShadows { None, Hard, Soft }
	public class Light : Behaviour { public float intensity = 1, range = 10, spotAngle = 30, shadowStrength = 1; public Color color = Color.white; public LightType type; public LightShadows shadows; }

	public enum ShadowCastingMode { Off, On }
	public class Renderer : Component
	{
		public bool enabled = true, receiveShadows = true, castShadows = true;
		public ShadowCastingMode shadowCastingMode;
		public Material material, sharedMaterial;
		public Material[] materials { get => new[] { material }; set { if (value.Length > 0) material = value[0]; } }
		public Material[] sharedMaterials { get => new[] { sharedMaterial ?? material }; set { if (value.Length > 0) sharedMaterial = value[0]; } }
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		public Bounds bounds { get { var s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
	public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; public bool flipX, flipY; }
	public class LineRenderer : Renderer
	{
		public int positionCount; public float startWidth = 1, endWidth = 1; public Color startColor = Color.white, endColor = Color.white; public bool useWorldSpace = true;
		readonly Dictionary<int, Vector3> points = new Dictionary<int, Vector3>();
		public void SetPosition(int i, Vector3 p) => points[i] = p;
		public Vector3 GetPosition(int i) => points.TryGetValue(i, out var p) ? p : Vector3.zero;
		public void SetVertexCount(int n) => positionCount = n;
		public void SetWidth(float a, float b) { startWidth = a; endWidth = b; }
		public void SetColors(Color a, Color b) { startColor = a; endColor = b; }
		public void SetPositions(Vector3[] ps) { for (int i = 0; i < ps.Length; i++) points[i] = ps[i]; }
	}
	public class TrailRenderer : Renderer { public float time = 1, startWidth = 1, endWidth; public void Clear() { } }
	public class MeshFilter : Component { public Mesh mesh = new Mesh(), sharedMesh; }
	public class TextMesh : Component { public string text = ""; public Color color = Color.white; public int fontSize; public float characterSize = 1; public Font font; }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool isStopped => !isPlaying;
		public bool loop = true, playOnAwake = true;
		public float duration = 5, startSpeed = 5, startSize = 1, startLifetime = 5, emissionRate = 10;
		public Color startColor = Color.white;
		public void Play() => isPlaying = true;
		public void Play(bool withChildren) => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Stop(bool withChildren) => isPlaying = false;
		public void Pause() => isPlaying = false;
		public void Clear() { }
		public void Emit(int n) { }
		public void Simulate(float t) { }
		public MainModule main => new MainModule(this);
		public struct MainModule { readonly ParticleSystem ps; internal MainModule(ParticleSystem p) { ps = p; } public Color startColor { get => ps.startColor; set => ps.startColor = value; } public bool loop { get => ps.loop; set => ps.loop = value; } }
	}

	public class AudioListener : Behaviour { public static float volume { get; set; } = 1; public static bool pause { get; set; } }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time, spatialBlend, panStereo, minDistance = 1, maxDistance = 500;
		public bool loop, playOnAwake = true, mute;
		float startedAt = float.NegativeInfinity, pausedLeft;
		bool paused;
		public bool isPlaying => clip != null && !paused && (loop ? startedAt > float.NegativeInfinity : Time.unscaledTime < startedAt + clip.length / Math.Max(0.01f, Math.Abs(pitch)));
		public void Play() { startedAt = Time.unscaledTime; paused = false; }
		public void Play(ulong delay) => Play();
		public void PlayDelayed(float d) { startedAt = Time.unscaledTime + d; paused = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float v) { }
		public void Stop() { startedAt = float.NegativeInfinity; paused = false; }
		public void Pause() { if (isPlaying) { paused = true; pausedLeft = startedAt + clip.length - Time.unscaledTime; } }
		public void UnPause() { if (paused) { paused = false; startedAt = Time.unscaledTime + pausedLeft - clip.length; } }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
	}

	public class RuntimeAnimatorController : Object { }
	public struct AnimatorStateInfo { public float normalizedTime; public float length; public int fullPathHash, shortNameHash; public bool IsName(string n) => false; }
	public class Animator : Behaviour
	{
		public float speed = 1;
		public bool applyRootMotion;
		public RuntimeAnimatorController runtimeAnimatorController;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public string lastPlayed;
		public void SetTrigger(string n) => parameters[n] = true;
		public void ResetTrigger(string n) => parameters.Remove(n);
		public void SetBool(string n, bool v) => parameters[n] = v;
		public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && (bool)v;
		public void SetFloat(string n, float v) => parameters[n] = v;
		public float GetFloat(string n) => parameters.TryGetValue(n, out var v) ? (float)v : 0;
		public void SetInteger(string n, int v) => parameters[n] = v;
		public int GetInteger(string n) => parameters.TryGetValue(n, out var v) ? (int)v : 0;
		public void Play(string s) => lastPlayed = s;
		public void Play(string s, int layer) => lastPlayed = s;
		public void Play(string s, int layer, float t) => lastPlayed = s;
		public void CrossFade(string s, float t) => lastPlayed = s;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = 1 };
		public static int StringToHash(string s) => s.GetHashCode();
	}
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public class AnimationState { public float speed = 1, time, length = 1, normalizedTime; public WrapMode wrapMode; public string name; }
	public class AnimationClip : Object { public float length = 1; }
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool isPlaying { get; private set; }
		public AnimationState this[string n] { get { if (!states.TryGetValue(n, out var s)) states[n] = s = new AnimationState { name = n }; return s; } }
		public bool Play() => isPlaying = true;
		public bool Play(string n) => isPlaying = true;
		public void CrossFade(string n) => isPlaying = true;
		public void CrossFade(string n, float t) => isPlaying = true;
		public void Stop() => isPlaying = false;
		public bool IsPlaying(string n) => isPlaying;
	}

	public static class Graphics { public static void Blit(Texture s, RenderTexture d) { } public static void Blit(Texture s, RenderTexture d, Material m) { } }
	public static class QualitySettings { public static int vSyncCount { get; set; } public static int antiAliasing { get; set; } }
	public static class Gizmos { public static Color color { get; set; } public static void DrawLine(Vector3 a, Vector3 b) { } public static void DrawWireSphere(Vector3 c, float r) { } public static void DrawSphere(Vector3 c, float r) { } public static void DrawWireCube(Vector3 c, Vector3 s) { } }
}
