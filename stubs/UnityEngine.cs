// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): objects, components,
// the player loop, scenes and resources, input, the GUI label and the phone's services, as far as
// the game's scripts call them. It renders nothing and plays no sound; the host (example/) builds
// each scene, registers the prefabs and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine.UI { }
namespace UnityEngine.EventSystems { }

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		static bool Dead(Object o) => o is null || o.destroyed;

		internal Object Copy() => (Object)MemberwiseClone();

		/// <summary>
		/// Only a GameObject can be cloned here; Unity also instantiates a component together with
		/// its object.
		/// </summary>
		public static Object Instantiate(Object original) => Engine.Clone((GameObject)original, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var clone = (GameObject)Instantiate(original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static void Destroy(Object obj, float t = 0)
		{
			if (!Dead(obj)) Engine.destroys.Add((obj, Engine.now + t));
		}

		/// <summary>
		/// A component is cast to GameObject and fails here, while Unity keeps the component's
		/// object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.roots.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool active => activeSelf;
		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// OnEnable and OnDisable follow at the next Sync in a step, not at once as in Unity.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake waits for the next Sync here; Unity runs it inside AddComponent on an active
			// object.
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public void SendMessage(string methodName) => Engine.Send(this, methodName, null, false);
		public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, true);

		// Active objects only, as in Unity.
		public static GameObject Find(string name) => Engine.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;

		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Call { who = this, name = methodName, due = Engine.now + time, rate = -1 });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Call { who = this, name = methodName, due = Engine.now + time, rate = repeatRate });
		public void CancelInvoke() => Engine.invokes.ForEach(c => c.dead |= ReferenceEquals(c.who, this));
		public void CancelInvoke(string methodName) => Engine.invokes.ForEach(c => c.dead |= ReferenceEquals(c.who, this) && c.name == methodName);
		public bool IsInvoking(string methodName) => Engine.invokes.Exists(c => ReferenceEquals(c.who, this) && c.name == methodName && !c.dead);

		// Runs to the first yield at once; the rest runs in the player loop.
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) Engine.routines.Add((this, routine));
		}

		public static void print(object message) => Debug.Log(message);
	}

	// The player loop: one frame a step, at Time.deltaTime.
	public static class Engine
	{
		internal class Call { public MonoBehaviour who; public string name; public double due; public float rate; public bool dead; }

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Call> invokes = new List<Call>();
		internal static readonly List<(MonoBehaviour who, IEnumerator it)> routines = new List<(MonoBehaviour, IEnumerator)>();
		internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static double now;
		internal static string pending;
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		public static IReadOnlyList<GameObject> Roots => roots;

		internal static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);

		static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

		static List<MonoBehaviour> Behaviours() => All().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy;

		public static void Step()
		{
			Sync();
			foreach (var b in Behaviours())
				if (Live(b) && !b.started)
				{
					b.started = true;
					Run(b, "Start");
				}
			Triggers();
			Phase("Update");
			foreach (var call in invokes.ToList())
				while (!call.dead && call.due <= now + 1e-6)
				{
					if (call.who.destroyed) break;
					call.dead = call.rate < 0;
					call.due += call.rate;
					Run(call.who, call.name);
				}
			invokes.RemoveAll(c => c.dead || c.who.destroyed);
			foreach (var r in routines.ToList())
				if (r.who.destroyed || !(r.it.Current is WWW www && !www.isDone) && !r.it.MoveNext())
					routines.Remove(r);
			Phase("LateUpdate");
			GUILayout.labels.Clear();
			Phase("OnGUI");
			foreach (var op in loads.ToList())
				if (op.progress < 0.9f)
					op.progress = Math.Min(0.9f, op.progress + 0.1f);
				else if (op.allowSceneActivation)
				{
					op.progress = 1;
					pending = op.scene;
					loads.Remove(op);
				}
			Input.down.Clear();
			now += Time.deltaTime;
			Flush();
			if (pending != null) Load(pending);
			Sync();
		}

		static void Phase(string method)
		{
			foreach (var b in Behaviours())
				if (Live(b) && b.started) Run(b, method);
		}

		// Drops every object not kept by DontDestroyOnLoad and has the host build the scene.
		public static void Load(string scene)
		{
			pending = null;
			loads.Clear();
			foreach (var g in roots.Where(g => !g.kept).ToList()) Kill(g);
			SceneManager.active = scene;
			SceneManager.builder?.Invoke(scene);
			Sync();
			Flush();
		}

		// Awake once an object is active, then OnEnable or OnDisable as it turns on or off.
		static void Sync()
		{
			foreach (var g in All().ToList())
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (!b.awoken && g.activeInHierarchy)
					{
						b.awoken = true;
						Run(b, "Awake");
					}
					bool on = Live(b);
					if (on != b.onEnabled)
					{
						b.onEnabled = on;
						Run(b, on ? "OnEnable" : "OnDisable");
					}
				}
		}

		static void Flush()
		{
			foreach (var d in destroys.Where(d => d.at <= now + 1e-6).ToList())
			{
				destroys.Remove(d);
				Kill(d.obj);
			}
		}

		internal static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
				Gone(component);
				return;
			}
			var g = (GameObject)obj;
			if (g.transform.parent is null) roots.Remove(g);
			else g.transform.parent.children.Remove(g.transform);
			foreach (var x in Tree(g).ToList())
			{
				x.destroyed = x.transform.destroyed = true;
				x.components.ForEach(Gone);
			}
		}

		static void Gone(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour b)
			{
				if (b.onEnabled) Run(b, "OnDisable");
				Run(b, "OnDestroy");
			}
		}

		// OnTriggerEnter and OnTriggerExit when two colliders, one a trigger and one with a
		// Rigidbody, start or stop overlapping.
		static void Triggers()
		{
			var colliders = Physics.Colliders().ToList();
			var current = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && Physics.Overlap(a, b))
						current.Add((a, b));
				}
			foreach (var (a, b) in current.Except(touching).ToList())
			{
				Send(a.gameObject, "OnTriggerEnter", b, true, false);
				Send(b.gameObject, "OnTriggerEnter", a, true, false);
			}
			foreach (var (a, b) in touching.Except(current).ToList())
				if (!a.destroyed && !b.destroyed)
				{
					Send(a.gameObject, "OnTriggerExit", b, true, false);
					Send(b.gameObject, "OnTriggerExit", a, true, false);
				}
			touching.Clear();
			touching.UnionWith(current);
		}

		internal static void Send(GameObject g, string method, object arg, bool hasArg, bool required = true)
		{
			bool received = false;
			if (g.activeInHierarchy)
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
					received |= Run(b, method, arg, hasArg);
			if (!received && required) Debug.Log("SendMessage " + method + " has no receiver!");
		}

		// Calls the named method, private too; a call with an argument also reaches a method with
		// no parameter. An exception is logged and the frame goes on, as in Unity.
		internal static bool Run(MonoBehaviour b, string method, object arg = null, bool hasArg = false)
		{
			var type = b.GetType();
			if (!methods.TryGetValue((type, method), out var found))
			{
				var list = new List<MethodInfo>();
				for (var t = type; t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == method));
				methods[(type, method)] = found = list.ToArray();
			}
			var target = found.FirstOrDefault(m => hasArg && m.GetParameters().Length == 1) ?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (target == null) return false;
			try
			{
				target.Invoke(b, target.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			catch (Exception e)
			{
				var cause = e is TargetInvocationException t ? t.InnerException : e;
				Debug.Log(cause.GetType().Name + " in " + type.Name + "." + method + ": " + cause.Message);
			}
			return true;
		}

		// Clones the object, its children and its components' fields; the clone is "X(Clone)".
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			var clone = new GameObject(parent is null ? original.name + "(Clone)" : original.name) { tag = original.tag };
			clone.SetActive(original.activeSelf);
			clone.transform.parent = parent;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localRotation = original.transform.localRotation;
			clone.transform.localScale = original.transform.localScale;
			foreach (var c in original.components)
			{
				var copy = (Component)c.Copy();
				copy.gameObject = clone;
				if (copy is MonoBehaviour b) b.awoken = b.started = b.onEnabled = false;
				clone.components.Add(copy);
			}
			foreach (var child in original.transform.children) Clone(child.gameObject, clone.transform);
			return clone;
		}
	}

	public class AsyncOperation
	{
		public float progress;
		public bool allowSceneActivation = true;
		internal string scene;
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

		// The host's prefab of that name, else a blank placeholder (art).
		public static Object Load(string path)
		{
			// A missing path gives a new blank prefab of that name, where Unity gives null.
			if (!assets.TryGetValue(path, out var asset)) Register(asset = new GameObject(path));
			return asset;
		}

		// Host: makes an object a prefab, out of the scene.
		public static void Register(GameObject prefab)
		{
			Engine.roots.Remove(prefab);
			assets[prefab.name] = prefab;
		}

		/// <summary>
		/// Does nothing, where Unity frees unused assets and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true until Stop, where in Unity it clears when the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		public string state;
		public void Play(string stateName) => state = stateName;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class SpriteRenderer : Component
	{
		public bool enabled = true;
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
	}

	public class Camera : Behaviour
	{
		public static Camera main => Engine.All().FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();

		// Orthographic: straight ahead of the camera, one pixel = 0.01 unit from the screen's centre.
		public Ray ScreenPointToRay(Vector3 position) => new Ray(
			transform.position + transform.rotation * new Vector3((position.x - Screen.width / 2f) * 0.01f, (position.y - Screen.height / 2f) * 0.01f, 0),
			transform.rotation * Vector3.forward);
	}

	/// <summary>
	/// Only three keys exist here; Unity's KeyCode has many more.
	/// </summary>
	public enum KeyCode { Space, T, Mouse0 }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);

		// Host: a key or a tap, down for the next frame.
		public static void Press(KeyCode key) => down.Add(key);
	}

	public static class Time
	{
		/// <summary>
		/// A fixed 1/60, where Unity measures each frame.
		/// </summary>
		public static float deltaTime => 1 / 60f;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1000 by 600 and writable, while Unity's are read-only and give the device's
		/// size.
		/// </summary>
		public static int width = 1000, height = 600;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public static class GUILayout
	{
		// The frame's labels, for the host to show.
		public static readonly List<string> labels = new List<string>();
		/// <summary>
		/// Records the text and ignores the style; Unity draws it.
		/// </summary>
		public static void Label(string text, GUIStyle style) => labels.Add(text);
	}

	public enum SystemLanguage { English, Chinese, ChineseSimplified, ChineseTraditional }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { Android }

	public static class Application
	{
		public static int targetFrameRate;
		public static SystemLanguage systemLanguage;
		public static NetworkReachability internetReachability;
		/// <summary>
		/// Always Android here.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);
		/// <summary>
		/// Only logs; no file is written, unlike Unity.
		/// </summary>
		public static void CaptureScreenshot(string filename) => Debug.Log("CaptureScreenshot " + filename);
	}

	// A real HTTP GET.
	public class WWW
	{
		readonly Task<HttpResponseMessage> request;

		public WWW(string url)
		{
			Debug.Log("WWW GET " + url);
			request = new HttpClient().GetAsync(url);
		}

		internal bool isDone => request.IsCompleted;
		public string error => request.IsFaulted ? request.Exception.InnerException.Message : request.IsCanceled ? "canceled" : request.Result.IsSuccessStatusCode ? null : request.Result.StatusCode.ToString();
	}

	public class WaitForEndOfFrame { }

	// No Android here: a call is logged.
	public class AndroidJavaObject
	{
		protected readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }

		/// <summary>
		/// Only logs the call, unlike Unity, which calls into Java.
		/// </summary>
		public void Call(string methodName, params object[] args) =>
			Debug.Log("Android call " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is byte[] bytes ? BitConverter.ToString(bytes) : a)) + ")");
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		/// <summary>
		/// Reads no field: it gives a new object named after the class and field, unlike Unity.
		/// </summary>
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject => (T)new AndroidJavaObject(className + "." + fieldName);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		internal static string active = "";

		// Host: builds the named scene's objects.
		public static Action<string> builder;

		public static Scene GetActiveScene() => new Scene { name = active };

		// Takes effect at the frame's end.
		public static void LoadScene(string sceneName) => Engine.pending = sceneName;

		// Progress rises to 0.9 and waits there until allowSceneActivation.
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation { scene = sceneName };
			Engine.loads.Add(op);
			return op;
		}
	}
}
