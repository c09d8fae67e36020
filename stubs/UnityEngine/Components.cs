// Stand-in for the Unity engine: the components the scripts use. Nothing is drawn or heard; each
// keeps the state that the scripts and the host read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f;
		float mf_aspect;
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		/// <summary>Screen width over height until it is set.</summary>
		public float aspect { get { return mf_aspect > 0 ? mf_aspect : (float)Screen.width / Screen.height; } set { mf_aspect = value; } }

		public static Camera main
		{
			get
			{
				GameObject g = Engine.objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy && o.camera != null);
				return g == null ? null : g.camera;
			}
		}

		// Orthographic cameras looking along +z: a screen point is a point on the camera's plane.
		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(transform.position + new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * aspect, (p.y / Screen.height * 2 - 1) * orthographicSize, 0), new Vector3(0, 0, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3((d.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (d.y / orthographicSize + 1) / 2 * Screen.height, d.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		internal virtual Vector3 Size { get { return Vector3.one; } }
		/// <summary>The collider's box at its transform, scaled; rotation is left out.</summary>
		public Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(Size, transform.lossyScale)); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Size { get { return size; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		internal override Vector3 Size { get { return new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius); } }
	}

	/// <summary>Triggers are reported for colliders on an object that has one.</summary>
	public class Rigidbody : Component { }

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>The nearest active collider on the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float best = distance, d;
			foreach (Collider c in Colliders())
				if (c.bounds.IntersectRay(ray, out d) && d < best)
				{
					best = d;
					hitInfo.collider = c;
				}
			return hitInfo.collider != null;
		}

		internal static List<Collider> Colliders() { return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList(); }
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { };
		public Material material
		{
			get { if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material() }; return sharedMaterials[0]; }
			set { sharedMaterials = new[] { value }; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = { };
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public struct BoneWeight
	{
		public float weight0;
		public int boneIndex0;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = { }, normals = { };
		public Vector2[] uv = { };
		public BoneWeight[] boneWeights = { };
		public Matrix4x4[] bindposes = { };
		List<int[]> ml_submeshes = new List<int[]> { new int[0] };
		public int vertexCount { get { return vertices.Length; } }

		public int subMeshCount
		{
			get { return ml_submeshes.Count; }
			set
			{
				while (ml_submeshes.Count < value)
					ml_submeshes.Add(new int[0]);
				ml_submeshes.RemoveRange(value, ml_submeshes.Count - value);
			}
		}

		/// <summary>Every submesh's triangles; setting it leaves one submesh.</summary>
		public int[] triangles { get { return ml_submeshes.SelectMany(t => t).ToArray(); } set { ml_submeshes = new List<int[]> { value }; } }
		public int[] GetTriangles(int submesh) { return ml_submeshes[submesh]; }
		public void SetTriangles(int[] triangles, int submesh) { ml_submeshes[submesh] = triangles; }

		/// <summary>Kept as the triangle list the strip makes: odd triangles are turned back, degenerate ones dropped.</summary>
		public void SetTriangleStrip(int[] triangles, int submesh)
		{
			var list = new List<int>();
			for (int i = 0; i + 2 < triangles.Length; i++)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				if (a != b && b != c && a != c)
					list.AddRange(i % 2 == 0 ? new[] { a, b, c } : new[] { b, a, c });
			}
			SetTriangles(list.ToArray(), submesh);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animation : Behaviour
	{
		/// <summary>The clip last played.</summary>
		public string playing;
		public bool Play(string animation) { playing = animation; return true; }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	/// <summary>Controls drawn in OnGUI. The host reads what this frame drew, types into a control by its place in that list, and presses a button by its label.</summary>
	public static class GUI
	{
		public static readonly List<string> drawn = new List<string>();
		public static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
		public static string pressed;

		static string Field(string kind, string text, char maskChar)
		{
			string value;
			if (typed.TryGetValue(drawn.Count, out value))
				text = value;
			drawn.Add(kind + ": " + (maskChar == '\0' ? text : new string(maskChar, text.Length)));
			return text;
		}

		public static string TextField(Rect position, string text) { return Field("TextField", text, '\0'); }
		public static string PasswordField(Rect position, string password, char maskChar) { return Field("PasswordField", password, maskChar); }

		public static bool Button(Rect position, string text)
		{
			drawn.Add("Button: " + text);
			return pressed == text;
		}
	}
}
