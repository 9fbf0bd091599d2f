// Stand-in for Unity's rendering, audio and animation components: they hold their properties and draw or play nothing,
// except Camera, which does real projection maths, and AudioSource.isPlaying, true for the clip's length.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, orthographicSize = 5f, depth;
		public bool orthographic;
		public float aspect { get; set; } = Screen.width / (float)Screen.height;
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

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
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Vector3 WorldToScreenPoint(Vector3 w) { var v = WorldToViewportPoint(w); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
	}
	internal static class TransformExt
	{
		internal static Vector3 TransformPointNoScale(this Transform t, Vector3 p) => t.position + t.rotation * p;
	}

	public class Light : Behaviour { public float intensity = 1; public Color color = Color.white; }

	public class Renderer : Component
	{
		public bool enabled = true, receiveShadows = true;
		public Material material, sharedMaterial;
		public string sortingLayerName = "Default";
		/// <summary>
		/// A box of the object's absolute world scale centred on its position, as for a unit mesh,
		/// where Unity gives the extent of the actual mesh or sprite.
		/// </summary>
		public Bounds bounds { get { var s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))); } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
	public class MeshFilter : Component { public Mesh mesh = new Mesh(), sharedMesh; }
	public class TextMesh : Component { public string text = ""; public Color color = Color.white; }


	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		float startedAt = float.NegativeInfinity;
		bool paused;
		public bool isPlaying => clip != null && !paused && (loop ? startedAt > float.NegativeInfinity : Time.unscaledTime < startedAt + clip.length / Math.Max(0.01f, Math.Abs(pitch)));
		public void Play() { startedAt = Time.unscaledTime; paused = false; }
		/// <summary>
		/// Unity reads delay as a count of samples at 44.1 kHz; here it is ignored and playback
		/// starts at once.
		/// </summary>
		public void Play(ulong delay) => Play();
		public void PlayDelayed(float d) { startedAt = Time.unscaledTime + d; paused = false; }
		public void Pause() { if (isPlaying) paused = true; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetTrigger(string n) => parameters[n] = true;
		public void Play(string s, int layer, float t) { }
	}

	public static class Graphics { public static void Blit(Texture s, RenderTexture d) { } public static void Blit(Texture s, RenderTexture d, Material m) { } }
}
