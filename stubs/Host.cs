// Stand-in for the Unity player: it holds the scene and the assets, runs frames, loads scenes, and takes
// the player's input and the physics contacts from whoever drives it (the example, the tests).
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new();
		internal static readonly Dictionary<string, GameObject> assets = new();
		internal static readonly List<Object> destroying = new();
		internal static readonly HashSet<string> pressed = new(), clicks = new();
		internal static readonly Dictionary<string, float> axes = new();
		internal static string levelToLoad;

		public static readonly Dictionary<string, Action> Scenes = new();
		public static readonly List<string> Log = new();
		public static readonly List<Rect> Drawn = new();

		public static void Reset()
		{
			Remove(objects);
			assets.Clear();
			destroying.Clear();
			pressed.Clear();
			clicks.Clear();
			axes.Clear();
			Scenes.Clear();
			Log.Clear();
			Drawn.Clear();
			levelToLoad = null;
			PlayerPrefs.prefs = null;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = AudioListener.volume = 1;
		}

		public static void Press(string button) => pressed.Add(button);
		public static void Axis(string name, float value) => axes[name] = value;
		public static void Click(string label) => clicks.Add(label);

		// Makes a built object a prefab asset, out of the scene, as Resources.Load finds it by path.
		public static GameObject Prefab(string path, GameObject go)
		{
			foreach (var g in go.Tree())
			{
				g.inScene = false;
				objects.Remove(g);
			}
			return Store("Assets/Resources/" + path + ".prefab", go);
		}

		internal static GameObject Store(string path, GameObject go) => assets[path] = go;

		/// <summary>
		/// Contacts come only from this call, unlike Unity, where physics finds them and collision
		/// messages also need a Rigidbody; both objects here must have a collider.
		/// </summary>
		public static void Touch(GameObject a, GameObject b, string phase = "Enter")
		{
			Collider ca = a.collider, cb = b.collider;
			if (!a.active || !b.active || !ca.enabled || !cb.enabled)
				return;
			if (ca.isTrigger || cb.isTrigger)
			{
				a.Send("OnTrigger" + phase, cb);
				b.Send("OnTrigger" + phase, ca);
			}
			else
			{
				a.Send("OnCollision" + phase, new Collision(cb));
				b.Send("OnCollision" + phase, new Collision(ca));
			}
		}

		public static void Tick(float seconds)
		{
			Time.frame++;
			Time.realtimeSinceStartup += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var b in Behaviours().Where(b => !b.awoken))
			{
				b.awoken = true;
				b.Call("Awake");
			}
			foreach (var b in Behaviours().Where(b => b.enabled && !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			foreach (var g in Live().Where(g => clicks.Contains(g.name)))
				g.Send("OnMouseUpAsButton", null);
			Each("Update");
			Behaviours().ForEach(b => b.RunCoroutines());
			Each("LateUpdate");
			Drawn.Clear();
			Each("OnGUI");
			pressed.Clear();
			clicks.Clear();
			foreach (var o in destroying.ToList())
			{
				if (o is Component c)
				{
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
				else
				{
					((GameObject)o).transform.parent = null;
					Remove(((GameObject)o).Tree());
				}
			}
			destroying.Clear();
			if (levelToLoad != null)
			{
				Remove(objects);
				Application.loadedLevelName = levelToLoad;
				levelToLoad = null;
				Scenes[Application.loadedLevelName]();
			}
		}

		internal static List<GameObject> Live() => objects.Where(g => g.active).ToList();
		static List<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		static void Each(string message)
		{
			foreach (var b in Behaviours())
				if (b.enabled && b.started && b.gameObject.active)
					b.Call(message);
		}

		static void Remove(IEnumerable<GameObject> gos)
		{
			foreach (var g in gos.ToList())
			{
				objects.Remove(g);
				g.inScene = false;
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
		}

		// Copies an object with its children and components; references inside the copy point into the copy.
		internal static Object Clone(Object original, bool inScene)
		{
			var map = new Dictionary<Object, Object>();
			Copy(original as GameObject ?? ((Component)original).gameObject, map, inScene);
			// Unlike Unity, which copies serialized state, every field is copied by
			// MemberwiseClone, so nested serializable objects are shared with the original and
			// only MonoBehaviours' Object fields are remapped.
			foreach (var b in map.Values.OfType<MonoBehaviour>())
				for (var type = b.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
					foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(b) is Object o && map.TryGetValue(o, out var copy))
							f.SetValue(b, copy);
			return map[original];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map, bool inScene)
		{
			var copy = new GameObject(source.name, inScene) { tag = source.tag, activeSelf = source.activeSelf };
			map[source] = copy;
			source.components.ForEach(c => map[c] = c.CopyTo(copy));
			foreach (Transform child in source.transform)
				Copy(child.gameObject, map, inScene).transform.parent = copy.transform;
			return copy;
		}
	}
}
