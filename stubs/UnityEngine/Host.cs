// Stand-in for the Unity engine: the runtime (frame loop, lifecycle, coroutines, scenes, cloning) and the host's own controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: what the player program and the tests drive.</summary>
	public static class Host
	{
		public static string[] Levels = new string[0];
		public static Action<int> Builder;
		public static string DataPath = ".";
		public static bool QuitRequested;
		public static readonly List<string> Log = new List<string>();
		/// <summary>The project's script execution order: these classes run before all others, in this order.</summary>
		public static Type[] ScriptOrder = new Type[0];

		static List<GameObject> all = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Object> toDestroy = new List<Object>();
		static List<Routine> routines = new List<Routine>();
		static List<Invocation> invokes = new List<Invocation>();
		static bool holding, inEndOfFrame;
		static int pendingLevel = -1;
		static double fixedTime;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static int frame;
		internal static double now;
		internal static float delta;
		internal static float scale = 1f;
		internal static int level;
		internal static HashSet<string> keysDown = new HashSet<string>(), keysUp = new HashSet<string>();
		internal static string guiClick;
		internal static bool mouseHeld, mouseDown, mouseUp;
		internal static Vector3 mouse;
		internal static Vector3 tilt = new Vector3(0, 0, -1);
		internal static int touches;

		/// <summary>Wipes every object, the time, the input and the static fields of the given assemblies (as a new play session).</summary>
		public static void Reset(string dataPath, params Assembly[] assemblies)
		{
			foreach (GameObject go in all.ToArray())
				if (!go.destroyed) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			foreach (Assembly a in assemblies) ResetStatics(a);
			ResetStatics(typeof(Host).Assembly);
			DataPath = dataPath;
		}

		static void ResetStatics(Assembly assembly)
		{
			foreach (Type t in assembly.GetTypes())
			{
				if (t.IsGenericTypeDefinition || t == typeof(Host)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly && !f.Name.Contains("<>"))
						f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (t.TypeInitializer != null) RunTypeInitializer(t);
			}
			if (assembly == typeof(Host).Assembly) HostDefaults();
		}

		/// <summary>Runs the static constructor again (reflection's Invoke no longer re-runs one that has run).</summary>
		static void RunTypeInitializer(Type t)
		{
			System.Reflection.Emit.DynamicMethod dm = new System.Reflection.Emit.DynamicMethod("cctor", null, null, t.Module, true);
			System.Reflection.Emit.ILGenerator il = dm.GetILGenerator();
			il.Emit(System.Reflection.Emit.OpCodes.Call, t.TypeInitializer);
			il.Emit(System.Reflection.Emit.OpCodes.Ret);
			((Action)dm.CreateDelegate(typeof(Action)))();
		}

		static void HostDefaults()
		{
			Levels = new string[0]; Builder = null; ScriptOrder = new Type[0]; QuitRequested = false; Log.Clear();
			all = new List<GameObject>(); behaviours = new List<MonoBehaviour>(); toDestroy = new List<Object>();
			routines = new List<Routine>(); invokes = new List<Invocation>();
			holding = inEndOfFrame = false; pendingLevel = -1; fixedTime = 0;
			frame = 0; now = 0; delta = 0; scale = 1f; level = 0;
			keysDown = new HashSet<string>(); keysUp = new HashSet<string>(); guiClick = null;
			mouseHeld = mouseDown = mouseUp = false; mouse = Vector3.zero; tilt = new Vector3(0, 0, -1); touches = 0;
		}

		// ---------- input ----------

		public static void PressKey(string name) { keysDown.Add(name.ToLowerInvariant()); }
		public static void SetTilt(Vector3 acceleration) { tilt = acceleration; }
		public static void SetTouches(int count) { touches = count; }
		public static void ClickGui(string text) { guiClick = text; }

		public static void SetMouse(float x, float y, bool? held)
		{
			mouse = new Vector3(x, y, 0);
			if (held == true && !mouseHeld) mouseDown = true;
			if (held == false && mouseHeld) mouseUp = true;
			if (held.HasValue) mouseHeld = held.Value;
		}

		// ---------- scenes and frames ----------

		public static void LoadLevel(int index) { if (index >= 0 && index < Levels.Length) pendingLevel = index; else Debug.Log("Level " + index + " is not in the build settings"); }

		public static void LoadLevel(string name) { LoadLevel(Array.IndexOf(Levels, name)); }

		/// <summary>Loads a level at once, as the end of a frame does after LoadLevel.</summary>
		public static void LoadNow(int index)
		{
			pendingLevel = -1;
			foreach (GameObject go in all.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			level = index;
			holding = true;
			try { Builder?.Invoke(index); }
			finally { holding = false; }
			foreach (GameObject go in all.ToArray())
				if (!go.destroyed && go.transform.parent == null) Refresh(go, false);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnLevelWasLoaded", index);
		}

		public static void Frames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Frame(); }

		public static void Wait(float seconds) { Frames((int)Math.Ceiling(seconds * 30 - 1e-6)); }

		/// <summary>
		/// Each frame advances 1/30 s times timeScale, whatever the real time or targetFrameRate,
		/// while Unity's deltaTime follows the real frame time. FixedUpdate catches up in 0.02 s
		/// steps: at timeScale 1 the first frame reaches 0.033 s and runs one step, and the second
		/// reaches 0.067 s and runs two (0.04 and 0.06).
		/// </summary>
		public static void Frame()
		{
			frame++;
			delta = scale / 30f;
			now += delta;
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && mb.awoken && mb.isActiveAndEnabled && !mb.destroyed) { mb.started = true; Call(mb, "Start", null); }
			while (fixedTime + 0.02 <= now + 1e-9)
			{
				fixedTime += 0.02;
				delta = 0.02f;
				Each("FixedUpdate");
				Physics.Step(0.02f);
			}
			delta = scale / 30f;
			Each("Update");
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (now + 1e-9 < inv.at || !invokes.Contains(inv)) continue;
				if (inv.repeat > 0) inv.at += inv.repeat; else invokes.Remove(inv);
				Call(inv.owner, inv.method, null);
			}
			foreach (Routine r in routines.ToArray())
				if (!r.done && !r.endOfFrame && frame >= r.readyFrame && now + 1e-9 >= r.readyTime && (r.waitingOn == null || r.waitingOn.done)) Step(r);
			Each("LateUpdate");
			Each("OnGUI");
			guiClick = null;
			inEndOfFrame = true;
			foreach (Routine r in routines.ToArray())
				if (!r.done && r.endOfFrame && frame >= r.readyFrame) { r.endOfFrame = false; Step(r); }
			inEndOfFrame = false;
			routines.RemoveAll(r => r.done);
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			all.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			if (pendingLevel >= 0) LoadNow(pendingLevel);
			keysDown.Clear(); keysUp.Clear(); mouseDown = mouseUp = false;
		}

		/// <summary>Releases the keys pressed last frame, so that a key is down one frame and up the next.</summary>
		public static void ReleaseKeys(IEnumerable<string> keys) { foreach (string k in keys) keysUp.Add(k); }

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && HasMethod(mb.GetType(), message) && mb.isActiveAndEnabled) Call(mb, message, null);
		}

		// ---------- objects ----------

		internal static void Register(GameObject go) { all.Add(go); }

		internal static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (GameObject go in all.ToArray())
				if (!go.destroyed && go.activeInHierarchy) yield return go;
		}

		public static IEnumerable<GameObject> AllObjects() { return all.FindAll(g => !g.destroyed); }

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				int rank = Rank(mb);
				behaviours.Insert(behaviours.FindLastIndex(b => Rank(b) <= rank) + 1, mb);
				Lifecycle(mb);
			}
		}

		static int Rank(MonoBehaviour mb)
		{
			int i = Array.IndexOf(ScriptOrder, mb.GetType());
			return i < 0 ? ScriptOrder.Length : i;
		}

		internal static void Refresh(GameObject go, bool deactivating)
		{
			if (holding) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Lifecycle(mb);
			foreach (Transform child in go.transform.children.ToArray())
				if (!child.destroyed) Refresh(child.gameObject, deactivating);
		}

		internal static void Lifecycle(MonoBehaviour mb)
		{
			if (holding || mb.destroyed) return;
			bool active = mb.gameObject.activeInHierarchy;
			if (active && !mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
			bool on = mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
			if (on != mb.notifiedEnabled) { mb.notifiedEnabled = on; Call(mb, on ? "OnEnable" : "OnDisable", null); }
			if (!mb.gameObject.activeInHierarchy) StopCoroutines(mb);
		}

		internal static Object Clone(Object original, Action<Transform> place)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasHolding = holding;
			holding = true;
			GameObject copy;
			try
			{
				copy = CloneTree(src, null, map);
				copy.name = src.name + "(Clone)";
				copy.transform.localPosition = src.transform.position;
				copy.transform.localRotation = src.transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component c && !(c is Transform && c.GetType() == typeof(Transform))) CopyFields(c, (Component)pair.Value, map);
				place?.Invoke(copy.transform);
			}
			finally { holding = wasHolding; }
			Refresh(copy, false);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.active = src.active;
			map[src] = go;
			foreach (Component c in src.components)
			{
				if (c.destroyed) continue;
				Component n = c is Transform && c == src.components[0] ? (c.GetType() == typeof(Transform) ? go.transform : go.AddComponent(c.GetType())) : go.AddComponent(c.GetType());
				if (n is Behaviour nb) nb.SetEnabledSilently(((Behaviour)c).enabled);
				map[c] = n;
			}
			Transform t = go.transform, st = src.transform;
			if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Transform child in st.children)
				if (!child.destroyed) CloneTree(child.gameObject, t, map);
			return go;
		}

		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Host).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		/// <summary>
		/// Only primitives, enums, strings, engine objects, UnityEngine structs and arrays or Lists
		/// of these count. A field holding the project's own [Serializable] class or struct is not
		/// copied, so the clone keeps the value its initializer gave, while Unity's Instantiate
		/// deep-copies such fields.
		/// </summary>
		static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Namespace == "UnityEngine";
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		internal static void DestroyLater(Object obj) { if ((object)obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj); }

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.destroyed = true;
				Transform p = go.transform.parentTransform;
				if (p != null) p.children.Remove(go.transform);
			}
			else if (obj is Transform tr) DestroyNow(tr.gameObject);
			else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.notifiedEnabled) { mb.notifiedEnabled = false; Call(mb, "OnDisable", null); }
				if (mb.awoken) Call(mb, "OnDestroy", null);
				StopCoroutines(mb);
				invokes.RemoveAll(i => i.owner == mb);
			}
			c.destroyed = true;
		}

		// ---------- messages ----------

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethodDefinition) { m = candidate; break; }
			methods[(type, name)] = m;
			return m;
		}

		static bool HasMethod(Type type, string name) { return Find(type, name) != null; }

		/// <summary>Calls a message method by name (with or without its one parameter); false when the class has none.</summary>
		public static bool Call(MonoBehaviour target, string name, object arg)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				object value = arg;
				if (value == null) value = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(value)) value = System.Convert.ChangeType(value, pt, System.Globalization.CultureInfo.InvariantCulture);
				args = new[] { value };
			}
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine) StartCoroutine(target, routine);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return true;
		}

		static void LogException(Exception e)
		{
			string where = "";
			System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(e, false);
			foreach (System.Diagnostics.StackFrame f in trace.GetFrames())
			{
				MethodBase m = f.GetMethod();
				if (m != null && m.DeclaringType != null && m.DeclaringType.Assembly != typeof(Host).Assembly && m.DeclaringType.Assembly != typeof(object).Assembly) { where = " (at " + m.DeclaringType.Name + "." + m.Name + ")"; break; }
			}
			Debug.Log(e.GetType().Name + ": " + e.Message + where);
		}

		/// <summary>Delivers a trigger message (enter, stay or exit) to the object's scripts, as the physics engine does.</summary>
		public static void Trigger(GameObject target, GameObject other, string phase)
		{
			string message = "OnTrigger" + char.ToUpperInvariant(phase[0]) + phase.Substring(1).ToLowerInvariant();
			Collider c = other.GetComponent<Collider>();
			foreach (Component comp in target.components.ToArray())
				if (comp is MonoBehaviour mb && !mb.destroyed && target.activeInHierarchy) Call(mb, message, c);
		}

		/// <summary>
		/// Like Trigger, sent only when called here; the Collision carries nothing but the other
		/// object.
		/// </summary>
		public static void Collide(GameObject target, GameObject other)
		{
			Collision col = new Collision(other);
			foreach (Component comp in target.components.ToArray())
				if (comp is MonoBehaviour mb && !mb.destroyed && target.activeInHierarchy) Call(mb, "OnCollisionEnter", col);
		}

		/// <summary>
		/// Sends OnApplicationQuit at once to each behaviour not yet destroyed, active or not, and
		/// then Frames stops running frames; in the Unity editor Quit is ignored.
		/// </summary>
		internal static void Quit()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed) Call(mb, "OnApplicationQuit", null);
			QuitRequested = true;
		}

		// ---------- coroutines and invokes ----------

		internal sealed class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator it;
			public Routine waitingOn;
			public int readyFrame;
			public double readyTime;
			public bool endOfFrame, done;
		}

		sealed class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double at;
			public float repeat;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it)
		{
			Routine r = new Routine { owner = owner, it = it };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				r.done = true;
				return new Coroutine(r);
			}
			routines.Add(r);
			Step(r);
			return new Coroutine(r);
		}

		static void Step(Routine r)
		{
			try
			{
				if (!r.it.MoveNext()) { r.done = true; return; }
			}
			catch (Exception e) { r.done = true; LogException(e); return; }
			object y = r.it.Current;
			r.waitingOn = null;
			r.readyTime = 0;
			r.readyFrame = frame + 1;
			if (y is WaitForSeconds w) r.readyTime = now + w.seconds;
			else if (y is WaitForEndOfFrame) { r.endOfFrame = true; r.readyFrame = inEndOfFrame ? frame + 1 : frame; }
			else if (y is Coroutine c) { r.waitingOn = c.routine; r.readyFrame = frame; }
			else if (y is IEnumerator nested) { r.waitingOn = StartCoroutine(r.owner, nested).routine; r.readyFrame = frame; }
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines)
				if (r.owner == (object)owner) r.done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = now + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Host.Routine routine;
		internal Coroutine(Host.Routine routine) { this.routine = routine; }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Debug
	{
		public static void Log(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			Host.Log.Add(line);
			Console.WriteLine(line);
		}
	}

	public sealed class Time
	{
		public static float time { get { return (float)Host.now; } }
		public static float deltaTime { get { return Host.delta; } }
		/// <summary>
		/// Fixed at Unity's default of 0.02 and has no setter, while Unity lets it be set.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeScale { get { return Host.scale; } set { Host.scale = value; } }
	}

	public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

	public sealed class Application
	{
		/// <summary>
		/// Always LinuxPlayer, whatever the machine, while Unity reports the platform it is running
		/// on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int loadedLevel { get { return Host.level; } }
		public static string loadedLevelName { get { return Host.level < Host.Levels.Length ? Host.Levels[Host.level] : ""; } }
		/// <summary>
		/// Stored but ignored: frames always advance by 1/30 s.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;
		public static string dataPath { get { return Host.DataPath; } }
		/// <summary>
		/// The same folder as dataPath, while in Unity the two paths differ.
		/// </summary>
		public static string persistentDataPath { get { return Host.DataPath; } }

		/// <summary>
		/// Writes an opaque black PNG at once, sized to the screen times superSize (2560 × 1440 for
		/// superSize 2). Unity saves the rendered frame instead.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			int k = Math.Max(1, superSize);
			string path = System.IO.Path.Combine(Host.DataPath, filename);
			string dir = System.IO.Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir)) System.IO.Directory.CreateDirectory(dir);
			System.IO.File.WriteAllBytes(path, new Texture2D(Screen.width * k, Screen.height * k).EncodeToPNG());
		}

		public static void LoadLevel(int index) { Host.LoadLevel(index); }
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
		/// <summary>
		/// Only logs the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { Host.Quit(); }
	}

	public sealed class Screen
	{
		/// <summary>
		/// Fixed at 1280 × 720, while Unity reports the real window or display size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public enum KeyCode { Escape = 27 }

	public sealed class Input
	{
		public static Vector3 acceleration { get { return Host.tilt; } }
		public static int touchCount { get { return Host.touches; } }
		public static bool GetKeyDown(string name) { return Host.keysDown.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyUp(string name) { return Host.keysUp.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyUp(KeyCode key) { return GetKeyUp(key.ToString()); }
		/// <summary>
		/// Only button 0 is ever down, while Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Host.mouseDown; }
	}

	public sealed class QualitySettings
	{
		static int current = 3;
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int GetQualityLevel() { return current; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { current = index; }
	}

	/// <summary>A device: vibration does nothing here.</summary>
	public sealed class Handheld
	{
		public static void Vibrate() { }
	}

	/// <summary>The Java bridge of an Android device with no other app installed: every list it returns is empty.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			if (typeof(ReturnType) == typeof(AndroidJavaObject)) return (ReturnType)(object)new AndroidJavaObject(methodName);
			return default(ReturnType);
		}

		public ReturnType Get<ReturnType>(string fieldName) { return default(ReturnType); }

		public ReturnType GetStatic<ReturnType>(string fieldName) { return Call<ReturnType>(fieldName); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
