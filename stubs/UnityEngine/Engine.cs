// Stand-in for the Unity engine's player loop and static services. Engine is the host's part:
// the example and the tests build objects, set a frame's input and run frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroying = new List<GameObject>();
		internal static int frame;
		static List<Routine> routines = new List<Routine>();
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public Func<bool> ready;
		}

		/// <summary>An object kept out of the scene, as a prefab asset: it runs only once instantiated.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		public static void KeyUp(KeyCode key) { Input.keysUp.Add(key); }
		public static void ButtonUp(string button) { Input.buttonsUp.Add(button); }
		public static void Pointer(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }

		/// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, then the destroys asked for.</summary>
		public static void Step(float deltaTime = 1 / 60f)
		{
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			ZallaDexLogin.GameServer.Deliver();
			foreach (MonoBehaviour m in Live())
				if (!m.started && Live(m))
				{
					m.started = true;
					Call(m, "Start");
				}
			foreach (MonoBehaviour m in Live())
				if (Live(m))
					Call(m, "Update");
			// Routines of objects switched off or destroyed were dropped then.
			foreach (Routine r in routines.ToList())
			{
				if (r.ready())
				{
					routines.Remove(r);
					Advance(r);
				}
			}
			foreach (MonoBehaviour m in Live())
				if (Live(m))
					Call(m, "LateUpdate");
			Input.keysUp.Clear();
			Input.buttonsUp.Clear();
			while (destroying.Count > 0)
			{
				GameObject go = destroying[0];
				destroying.RemoveAt(0);
				DestroyNow(go);
			}
		}

		public static void Run(float seconds, float deltaTime = 0.1f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += deltaTime)
				Step(deltaTime);
		}

		/// <summary>Loads a new scene: every root object not kept by DontDestroyOnLoad is destroyed.</summary>
		public static void LoadScene()
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.persistent && !g.prefab).ToList())
				DestroyNow(go);
		}

		/// <summary>Forgets the whole scene and every stand-in's state, for a fresh run.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			destroying.Clear();
			routines.Clear();
			frame = 0;
			Time.time = Time.deltaTime = 0;
			Input.keysUp.Clear();
			Input.buttonsUp.Clear();
			PlayerPrefs.values.Clear();
			Application.quitCalled = false;
			Application.levelsLoaded.Clear();
			DarkTonic.MasterAudio.MasterAudio.playing.Clear();
			DarkTonic.MasterAudio.MasterAudio.played.Clear();
			AndroidDialog.Open = null;
			AndroidDialog.created = 0;
			Advertisements.Advertisement.shown.Clear();
			ZallaDexLogin.GameServer.Reset();
		}

		static List<MonoBehaviour> Live()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.awoken && m.enabledField).ToList();
		}

		static bool Live(MonoBehaviour m) { return m.enabledField && m.gameObject.activeInHierarchy; }

		internal static List<GameObject> Tree(GameObject root, bool activeOnly = false)
		{
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform c in list[i].transform.children)
					if (!activeOnly || c.gameObject.activeSelf)
						list.Add(c.gameObject);
			return list;
		}

		/// <summary>Sends Awake and OnEnable, or OnDisable, through the part of the hierarchy that changed.</summary>
		internal static void Activate(GameObject root, bool on)
		{
			foreach (GameObject go in Tree(root, true))
				foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
				{
					if (on)
					{
						Wake(m);
						continue;
					}
					if (m.awoken && m.enabled)
						Call(m, "OnDisable");
					routines.RemoveAll(r => r.owner == m);
				}
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null || !m.gameObject.activeInHierarchy)
				return;
			if (!m.awoken)
			{
				m.awoken = true;
				Call(m, "Awake");
			}
			if (m.enabled && m.gameObject.activeInHierarchy)
				Call(m, "OnEnable");
		}

		static void DestroyNow(GameObject root)
		{
			if (root.destroyed || root.dying)
				return;
			if (root.activeInHierarchy)
				Activate(root, false);
			List<GameObject> tree = Tree(root);
			tree.ForEach(go => go.dying = true);
			foreach (GameObject go in tree)
				foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
					if (m.awoken)
						Call(m, "OnDestroy");
			if (root.transform.parent != null)
				root.transform.parent.children.Remove(root.transform);
			foreach (GameObject go in tree)
			{
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
				objects.Remove(go);
			}
			routines.RemoveAll(r => r.owner.destroyed);
		}

		static MethodInfo Find(Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
			return methods[key] = found;
		}

		static bool Invoke(MonoBehaviour m, string name, object value)
		{
			MethodInfo mi = Find(m.GetType(), name);
			if (mi == null)
				return false;
			try
			{
				mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				// A script method that throws ends Step with its own exception and stack trace, so
				// the rest of the frame does not run; Unity logs such an exception and goes on
				// with the other scripts.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		internal static void Call(MonoBehaviour m, string name) { Invoke(m, name, null); }

		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
				received |= Invoke(m, name, value);
			return received;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Advance(new Routine { owner = owner, body = body });
		}

		static void Advance(Routine r)
		{
			if (!r.body.MoveNext())
				return;
			int f = frame;
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			AsyncOperation op = r.body.Current as AsyncOperation;
			// Only WaitForSeconds and AsyncOperation are waited on. Any other yielded value, such
			// as a nested IEnumerator, resumes the routine on the next frame, where Unity would
			// first run the nested routine to its end.
			if (wait != null)
			{
				float until = Time.time + wait.seconds - 1e-4f;
				r.ready = () => Time.time >= until;
			}
			else if (op != null)
				r.ready = () => op.isDone;
			else
				r.ready = () => frame > f;
			routines.Add(r);
		}

		internal static GameObject Clone(GameObject original, Action<Transform> place)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = Copy(original, null, map);
			root.name = original.name + "(Clone)";
			if (place != null)
				place(root.transform);
			// Public fields are copied as Unity serializes them; references inside the original
			// point at their clones.
			foreach (KeyValuePair<Object, Object> p in map)
			{
				// Only public instance fields are copied. A non-public field marked SerializeField
				// keeps its default, and a field holding a Serializable class object that is
				// neither a Unity Object nor a list is shared with the original, where Unity would
				// copy it.
				if (p.Key is Transform || !(p.Key is Component))
					continue;
				foreach (FieldInfo f in p.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					f.SetValue(p.Value, Remap(f.GetValue(p.Key), map));
				Behaviour b = p.Key as Behaviour;
				if (b != null)
					((Behaviour)p.Value).enabledField = b.enabledField;
			}
			if (root.activeInHierarchy)
				Activate(root, true);
			return root;
		}

		static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(o.name) { tag = o.tag, layer = o.layer };
			c.activeSelfField = o.activeSelfField;
			Transform t = c.transform;
			t.localPosition = parent == null ? o.transform.position : o.transform.localPosition;
			t.localRotation = parent == null ? o.transform.rotation : o.transform.localRotation;
			t.localScale = o.transform.localScale;
			if (parent != null)
			{
				t.parentField = parent;
				parent.children.Add(t);
			}
			map[o] = c;
			map[o.transform] = t;
			foreach (Component k in o.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(k.GetType(), true);
				n.gameObject = c;
				c.components.Add(n);
				map[k] = n;
			}
			foreach (Transform child in o.transform.children.ToList())
				Copy(child.gameObject, t, map);
			return c;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object clone;
			if (o != null)
				return map.TryGetValue(o, out clone) ? clone : o;
			IList list = value as IList;
			if (list == null)
				return value;
			Array array = value as Array;
			IList copy = array != null ? Array.CreateInstance(array.GetType().GetElementType(), array.Length) : (IList)Activator.CreateInstance(value.GetType());
			for (int i = 0; i < list.Count; i++)
			{
				if (array != null)
					copy[i] = Remap(list[i], map);
				else
					copy.Add(Remap(list[i], map));
			}
			return copy;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		internal static HashSet<string> buttonsUp = new HashSet<string>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1280 by 720, where Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory until Engine.Reset, where Unity's PlayerPrefs keep them on
		/// disk between runs.
		/// </summary>
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) ? v as string ?? "" : ""; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public static class Application
	{
		/// <summary>Set by Quit and the scene indexes asked for, so a run can see them.</summary>
		public static bool quitCalled;
		public static List<int> levelsLoaded = new List<int>();
		/// <summary>
		/// This only records the call and nothing stops, where a Unity player would quit.
		/// </summary>
		public static void Quit() { quitCalled = true; }
		public static AsyncOperation LoadLevelAdditiveAsync(int index)
		{
			// The index is only recorded and no scene is loaded; the returned operation reports
			// done on the next frame.
			levelsLoaded.Add(index);
			return new AsyncOperation();
		}
	}

	/// <summary>Completes on the frame after it was asked for.</summary>
	public class AsyncOperation
	{
		int frame = Engine.frame;
		public bool isDone { get { return Engine.frame > frame; } }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float d;
			// Only enabled BoxColliders on active objects can be hit, where Unity's Raycast tests
			// every kind of collider.
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy && (layerMask & 1 << go.layer) != 0)
					foreach (BoxCollider c in go.components.OfType<BoxCollider>())
						if (c.enabled && c.Cast(ray, maxDistance, out d))
						{
							maxDistance = d;
							hitInfo.transform = go.transform;
						}
			return hitInfo.transform != null;
		}
	}

	public enum KeyCode { Escape }
	public enum TextAnchor { UpperCenter }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
