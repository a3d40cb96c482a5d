// Stand-in for the Unity engine's built-in components and assets: colliders, animator, renderers,
// camera, sorting layers and Resources.
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 h = size / 2, p = transform.TransformPoint(center - h);
				Bounds b = new Bounds { min = p, max = p };
				for (int i = 1; i < 8; i++)
				{
					p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
					b.min = new Vector3(Math.Min(b.min.x, p.x), Math.Min(b.min.y, p.y), Math.Min(b.min.z, p.z));
					b.max = new Vector3(Math.Max(b.max.x, p.x), Math.Max(b.max.y, p.y), Math.Max(b.max.z, p.z));
				}
				return b;
			}
		}

		/// <summary>Distance along the ray to the box; a ray that starts inside the box misses it, as in Unity.</summary>
		internal bool Cast(Ray ray, float maxDistance, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = 0, far = maxDistance;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float h = size[i] / 2;
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < -h || o[i] > h)
						return false;
					continue;
				}
				float a = (-h - o[i]) / d[i], b = (h - o[i]) / d[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
				if (near > far)
					return false;
			}
			distance = near;
			return near > 0;
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>The state playing now: the last one played, from the entry state the scene sets.</summary>
		public string state;
		Dictionary<string, bool> parameters = new Dictionary<string, bool>();

		public void Play(string stateName) { state = stateName; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public bool GetBool(string name) { bool v; return parameters.TryGetValue(name, out v) && v; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	public class Material : Object { }

	public class Renderer : Component
	{
		public Material material;
	}

	public class SpriteRenderer : Renderer
	{
		public int sortingLayerID;
		public string sortingLayerName
		{
			get { return SortingLayer.IDToName(sortingLayerID); }
			set { sortingLayerID = SortingLayer.NameToID(value); }
		}
	}

	/// <summary>Stands in for the project's sorting layer settings: a name gets an id when first named.</summary>
	public static class SortingLayer
	{
		static List<string> names = new List<string> { "Default" };

		public static int NameToID(string name)
		{
			if (!names.Contains(name))
				names.Add(name);
			return names.IndexOf(name);
		}

		internal static string IDToName(int id) { return names[id]; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		/// <summary>An orthographic camera looking along +z; the point's z is its distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = orthographicSize / (Screen.height / 2f);
			return transform.position + new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, position.z);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>Reads a text file shipped in Resources/ beside the program, named without its extension.</summary>
		public static Object Load(string path)
		{
			string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}
}
