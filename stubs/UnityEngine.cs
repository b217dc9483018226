// Stand-in for the Unity engine's scripting API: only the members the game's scripts call, plain,
// with no physics and no rendering. Host.cs plays the part of the Unity player itself.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		/// <summary>
		/// Unity calls Awake on an active copy before Instantiate returns; here it waits for the
		/// next Host.Tick, like Start.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			var copy = Host.Clone(original, true);
			copy.name += "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = Instantiate(original);
			var transform = (copy as GameObject)?.transform ?? ((Component)copy).transform;
			transform.position = position;
			transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object o) => Host.destroying.Add(o);
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new();
		internal bool inScene;
		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) => AddComponent<Transform>();

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			if (this.inScene = inScene)
				Host.objects.Add(this);
		}

		public bool activeSelf { get; internal set; } = true;
		internal bool active => inScene && activeSelf && (transform.parent == null || transform.parent.gameObject.active);
		public Transform transform => (Transform)components[0];
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();

		public void SetActive(bool value) => activeSelf = value;

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Tree().Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToArray();

		public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);
		/// <summary>
		/// Any tag string is accepted here; Unity throws for a tag not defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Host.Live().FirstOrDefault(g => g.tag == tag);

		public void SendMessage(string method, object value = null)
		{
			if (!Send(method, value))
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public void BroadcastMessage(string method, object value = null)
		{
			if (!Tree().Where(g => g.active).ToList().Aggregate(false, (found, g) => g.Send(method, value) | found))
				Debug.LogError("BroadcastMessage " + method + " has no receiver!");
		}

		internal bool Send(string method, object value) => components.OfType<MonoBehaviour>().ToList().Aggregate(false, (found, b) => b.Call(method, value) | found);

		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Renderer renderer => gameObject.renderer;
		public Collider collider => gameObject.collider;
		public AudioSource audio => GetComponent<AudioSource>();

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void BroadcastMessage(string method, object value = null) => gameObject.BroadcastMessage(method, value);

		internal virtual Component CopyTo(GameObject target)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = target;
			target.components.Add(copy);
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal class Routine
		{
			internal IEnumerator steps;
			internal float until;
			internal int frame;
		}

		internal bool awoken, started;
		internal List<Routine> routines = new();

		public void StartCoroutine(IEnumerator steps)
		{
			var routine = new Routine { steps = steps };
			routines.Add(routine);
			Resume(routine);
		}

		public void StartCoroutine(string method) => StartCoroutine((IEnumerator)Method(method).Invoke(this, null));
		public void StopAllCoroutines() => routines.Clear();

		internal void RunCoroutines()
		{
			foreach (var routine in routines.ToList())
				if (routines.Contains(routine) && routine.frame < Time.frame && Time.time >= routine.until)
					Resume(routine);
		}

		void Resume(Routine routine)
		{
			if (!routine.steps.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			routine.until = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			routine.frame = Time.frame;
		}

		internal bool Call(string method, object value = null)
		{
			var m = Method(method);
			m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			return m != null;
		}

		MethodInfo Method(string name)
		{
			for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				var m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length < 2);
				if (m != null)
					return m;
			}
			return null;
		}

		internal override Component CopyTo(GameObject target)
		{
			var copy = (MonoBehaviour)base.CopyTo(target);
			copy.awoken = copy.started = false;
			copy.routines = new();
			return copy;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new();
		Transform _parent;
		/// <summary>
		/// Unlike Unity's, position is a plain field: moving or reparenting a parent never moves
		/// its children, and there is no local position.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
		public Vector3 forward => rotation * Vector3.forward;
		public int childCount => children.Count;

		public Transform parent
		{
			get => _parent;
			set
			{
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
			}
		}

		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Unity's Transform.Find also follows slash-separated paths; this one looks only at direct
		/// children by exact name.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
		public Transform FindChild(string name) => Find(name);
		public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);
		public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
		public void LookAt(Vector3 point) => rotation = Quaternion.LookRotation(point - position);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		internal override Component CopyTo(GameObject target)
		{
			var copy = (Transform)base.CopyTo(target);
			copy.children = new();
			copy._parent = null;
			return copy;
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static readonly Vector3 zero = new(0, 0, 0), forward = new(0, 0, 1);
		internal float magnitude => MathF.Sqrt(Dot(this, this));

		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static readonly Quaternion identity = new(0, 0, 0, 1);
		internal Quaternion inverse => new(-x, -y, -z, w);

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			if (axis.magnitude == 0)
				return identity;
			float s = MathF.Sin(angle * MathF.PI / 360) / axis.magnitude;
			return new(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(angle * MathF.PI / 360));
		}

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, new(0, 1, 0)) * AngleAxis(x, new(1, 0, 0)) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 angles) => Euler(angles.x, angles.y, angles.z);
		public static Quaternion LookRotation(Vector3 forward) => Euler(-Degrees(MathF.Atan2(forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z))), Degrees(MathF.Atan2(forward.x, forward.z)), 0);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var r = q * new Quaternion(v.x, v.y, v.z, 0) * q.inverse;
			return new(r.x, r.y, r.z);
		}

		public Vector3 eulerAngles => new(
			Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
			Degrees(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
			Degrees(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

		static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
	}

	public struct Color
	{
		public float r, g, b, a;

		public static readonly Color white = new() { r = 1, g = 1, b = 1, a = 1 };
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Plane
	{
		Vector3 normal;
		float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal; distance = -Vector3.Dot(inNormal, inPoint); }

		public bool GetSide(Vector3 point) => Vector3.Dot(normal, point) + distance > 0;
	}

	public static class Random
	{
		static readonly System.Random random = new();

		public static int Range(int min, int max) => random.Next(min, max);
		/// <summary>
		/// Unity's float Range can return max; this one stays just below it.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1, realtimeSinceStartup;
		internal static int frame;
	}

	public static class Input
	{
		public static bool GetButtonDown(string buttonName) => Host.pressed.Contains(buttonName);
		/// <summary>
		/// An axis never set reads 0 here; Unity throws for an axis not defined in the Input
		/// settings.
		/// </summary>
		public static float GetAxis(string axisName) => Host.axes.GetValueOrDefault(axisName);
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Log.Add(message + "");
			Console.WriteLine(message);
		}

		/// <summary>
		/// Unity's LogError adds no prefix; here the message goes to Host.Log and the console with
		/// Error: in front.
		/// </summary>
		public static void LogError(object message) => Log("Error: " + message);
	}

	public static class Resources
	{
		public static Object Load(string path) => Load<GameObject>(path);

		public static T Load<T>(string path) where T : Object
		{
			var asset = Host.assets.GetValueOrDefault("Assets/Resources/" + path + ".prefab");
			return asset as T ?? asset?.GetComponent<T>();
		}
	}

	public static class Application
	{
		public static string loadedLevelName;

		public static void LoadLevel(string name) => Host.levelToLoad = name;
		/// <summary>
		/// Opens nothing, unlike Unity: the URL is only logged.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Unlike Unity's platform storage, prefs live in PlayerPrefs.txt in the working directory
		/// as key=value lines, read on first use.
		/// </summary>
		const string File = "PlayerPrefs.txt";
		internal static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs => prefs ??= System.IO.File.Exists(File)
			? System.IO.File.ReadAllLines(File).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
			: new();

		public static string GetString(string key) => Prefs.GetValueOrDefault(key, "");
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static void Save() => System.IO.File.WriteAllLines(File, Prefs.Select(p => p.Key + "=" + p.Value));
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>
		/// With no object tagged MainCamera this throws, where Unity's Camera.main returns null.
		/// </summary>
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera").camera;
		float Height(float depth) => 2 * depth * MathF.Tan(fieldOfView * MathF.PI / 360);

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var local = transform.rotation.inverse * (position - transform.position);
			float height = Height(local.z);
			return new(0.5f + local.x / (height * Screen.width / Screen.height), 0.5f + local.y / height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float height = Height(position.z);
			var local = new Vector3((position.x / Screen.width - 0.5f) * height * Screen.width / Screen.height, (position.y / Screen.height - 0.5f) * height, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class Renderer : Behaviour
	{
		public Material material = new();
	}

	public class Material
	{
		readonly Dictionary<string, float> floats = new();

		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.GetValueOrDefault(name);
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
	}

	public class Collision
	{
		public Collision(Collider collider) => this.collider = collider;

		public Collider collider { get; }
	}

	public class Rigidbody : Component { }

	public class ConfigurableJoint : Component
	{
		public Rigidbody connectedBody;
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class GUITexture : Behaviour
	{
		public Texture2D texture;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		/// <summary>
		/// Only sets the flag, which nothing clears; no sound plays.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class GUI
	{
		public static Color color;

		/// <summary>
		/// GUI calls draw nothing: DrawTexture records the rectangle in Host.Drawn, and Button is
		/// true in any frame where Host.Click named its text.
		/// </summary>
		public static void DrawTexture(Rect position, Texture2D image) => Host.Drawn.Add(position);
		public static bool Button(Rect position, string text) => Host.clicks.Contains(text);
	}

	public static class LayerMask
	{
		static readonly List<string> layers = new();

		/// <summary>
		/// Unlike Unity, which returns -1 for a layer name not defined in the project, each new
		/// name gets the next index from 0.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (!layers.Contains(layerName))
				layers.Add(layerName);
			return layers.IndexOf(layerName);
		}
	}

	public static class Physics
	{
		// Contacts are the host's to decide (Host.Touch), so there is nothing to ignore.
		public static void IgnoreLayerCollision(int layer1, int layer2) { }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}

namespace UnityEditor
{
	public static class PrefabUtility
	{
		/// <summary>
		/// Unlike Unity's, this writes no asset file: it keeps an out-of-scene copy in the host
		/// under the given path.
		/// </summary>
		public static UnityEngine.GameObject CreatePrefab(string path, UnityEngine.GameObject go) => UnityEngine.Host.Store(path, (UnityEngine.GameObject)UnityEngine.Host.Clone(go, false));
	}
}
