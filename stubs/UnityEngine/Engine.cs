// Stand-in for the Unity engine: the frame loop, message dispatch, coroutines, invokes, destroys and levels.
// Engine.Step/Run/Reset/AddScene are the host controls a program or test uses in place of the Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frameTime = 1f / 60f;

		internal struct Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static string pendingLevel;
		internal static int frame;
		internal static bool quit;
		static bool endOfFrame;
		static Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		const float timeTolerance = 1e-4f;

		/// <summary>Registers a scene builder; the registration index is the level number.</summary>
		public static void AddScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>Runs frames for that many seconds of frames (60 a second), whatever the time scale.</summary>
		public static bool Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / frameTime);
			for (int i = 0; i < frames; i++)
			{
				if (!Step()) return false;
			}
			return !quit;
		}

		/// <summary>Runs one frame; returns false once the game has quit.</summary>
		public static bool Step()
		{
			if (quit) return false;
			frame++;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.now += Time.deltaTime;

			StartBehaviours();
			if (Time.timeScale > 0f)
			{
				// FixedUpdate and the physics step run once per frame, at a fixed 1/60 s. Unity
				// runs FixedUpdate on its own fixed timestep, anywhere from zero to several times
				// per frame.
				Broadcast("FixedUpdate");
				Physics.Step();
			}
			Broadcast("Update");
			RunCoroutines();
			RunInvokes();
			Animation.StepAll();
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			// OnGUI is called once per frame here, whereas Unity calls it several times a frame,
			// once per GUI event such as layout and repaint.
			Broadcast("OnGUI");
			GUI.EndFrame();
			endOfFrame = true;
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && c.waitingFor is WaitForEndOfFrame && c.resumeFrame <= frame) Resume(c);
			}
			endOfFrame = false;
			RunDestroys();
			if (pendingLevel != null) LoadLevelNow();
			Input.EndFrame();
			return !quit;
		}

		/// <summary>A fresh engine: no objects or scenes, time 0, and input, prefs, settings, GUI and logs cleared.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			scenes.Clear();
			pendingLevel = null;
			quit = false;
			frame = 0;
			Time.now = 0;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			PlayerPrefs.Reset();
			RenderSettings.Reset();
			GUI.Reset();
			Physics.Reset();
			Debug.lines.Clear();
			Random.generator = new System.Random(0);
		}

		static void StartBehaviours()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
				{
					if (!b.started && b.awoken && b.isEnabled && !b.destroyed && b.owner.active)
					{
						b.started = true;
						any = true;
						Call(b, "Start", null);
					}
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.started && b.isEnabled && !b.destroyed && b.owner.active)
				{
					if (message == "OnGUI" && Receiver(b.GetType(), message, null) != null) GUI.ResetState();
					Call(b, message, null);
				}
			}
		}

		/// <summary>
		/// The method of that name declared nearest the runtime type, public or not; it takes the value when it
		/// has one parameter that the value fits, or no parameter at all.
		/// </summary>
		internal static MethodInfo Receiver(Type type, string name, object value)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				methodCache[type] = byName;
			}
			MethodInfo[] declared;
			if (!byName.TryGetValue(name, out declared))
			{
				declared = new MethodInfo[0];
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					List<MethodInfo> found = new List<MethodInfo>();
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name) found.Add(m);
					}
					if (found.Count > 0)
					{
						declared = found.ToArray();
						break;
					}
				}
				byName[name] = declared;
			}
			foreach (MethodInfo m in declared)
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 1 && value != null && Fits(p[0].ParameterType, value)) return m;
			}
			foreach (MethodInfo m in declared)
			{
				if (m.GetParameters().Length == 0) return m;
			}
			return null;
		}

		/// <summary>As .NET reflection allows: the value's own type, or a widening number (an int reaches a float).</summary>
		static bool Fits(Type parameter, object value)
		{
			if (parameter.IsInstanceOfType(value)) return true;
			TypeCode to = Type.GetTypeCode(parameter);
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Int32:
					return to == TypeCode.Int64 || to == TypeCode.Single || to == TypeCode.Double;
				case TypeCode.Int64:
					return to == TypeCode.Single || to == TypeCode.Double;
				case TypeCode.Single:
					return to == TypeCode.Double;
			}
			return false;
		}

		/// <summary>Calls the message on one behaviour; a returned IEnumerator runs as its coroutine.</summary>
		internal static bool Call(MonoBehaviour b, string message, object value)
		{
			MethodInfo m = Receiver(b.GetType(), message, value);
			if (m == null) return false;
			ParameterInfo[] p = m.GetParameters();
			object[] args = null;
			if (p.Length == 1) args = new object[] { p[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p[0].ParameterType) };
			try
			{
				IEnumerator routine = m.Invoke(b, args) as IEnumerator;
				if (routine != null) StartCoroutine(b, routine, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		/// <summary>Every behaviour of an active object that has the method receives it, disabled ones too.</summary>
		internal static bool Send(GameObject go, string message, object value)
		{
			if (!go || !go.active) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed && b.awoken) received |= Call(b, message, value);
			}
			return received;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			while (!c.done)
			{
				bool more;
				try
				{
					more = c.routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
				}
				if (!more)
				{
					Finish(c);
					return;
				}
				object y = c.routine.Current;
				c.waitingFor = y;
				Coroutine child = y as Coroutine;
				if (child != null)
				{
					if (child.done) continue;
					child.waiters.Add(c);
					return;
				}
				WaitForSeconds wait = y as WaitForSeconds;
				if (wait != null) c.resumeTime = Time.time + wait.seconds;
				c.resumeFrame = y is WaitForEndOfFrame && !endOfFrame ? frame : frame + 1;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
			foreach (Coroutine waiter in c.waiters)
			{
				if (!waiter.done && waiter.owner) Resume(waiter);
			}
		}

		internal static void Stop(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner)
				{
					Stop(c);
					continue;
				}
				if (c.waitingFor is Coroutine || c.waitingFor is WaitForEndOfFrame || frame < c.resumeFrame) continue;
				if (c.waitingFor is WaitForSeconds && Time.time < c.resumeTime - timeTolerance) continue;
				Resume(c);
			}
		}

		/// <summary>An invoke that falls due while the due ones run (a zero delay) runs in the same pass.</summary>
		static void RunInvokes()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				List<Invocation> due = invokes.FindAll(i => Time.time >= i.due - timeTolerance);
				if (due.Count == 0) return;
				foreach (Invocation i in due)
				{
					invokes.Remove(i);
					if (i.target) Call(i.target, i.method, null);
				}
			}
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
			{
				if (Time.time < d.Value - timeTolerance) continue;
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		/// <summary>OnDisable for what was enabled, then the object is gone.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is Transform)) DestroyNow(c);
				}
				go.destroyed = true;
				go.transform.destroyed = true;
				objects.Remove(go);
				Transform parent = go.transform.parentTransform;
				if (parent != null) parent.children.Remove(go.transform);
			}
			else if (component is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + component.name + "'.");
			}
			else if (component != null)
			{
				MonoBehaviour b = component as MonoBehaviour;
				// Only OnDisable is sent here; Unity also calls OnDestroy on a behaviour that is
				// destroyed.
				if (b != null && b.awoken && b.isEnabled && b.owner.active) Call(b, "OnDisable", null);
				component.destroyed = true;
				component.owner.components.Remove(component);
				if (b != null) behaviours.Remove(b);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		internal static Component AddComponent(GameObject go, Type type, List<Type> adding)
		{
			adding.Add(type);
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				// Only the first type named by RequireComponent is added. Unity's attribute can
				// name up to three types and adds them all.
				Type r = required.m_Type0;
				if (go.GetComponent(r) == null && !adding.Contains(r)) AddComponent(go, r, adding);
			}
			Component c = Attach(go, type);
			MonoBehaviour b = c as MonoBehaviour;
			// Unity follows Awake on an active object with OnEnable; this call sends only Awake.
			if (b != null && go.active) Awake(b);
			return c;
		}

		static Component Attach(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = go;
			go.components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				behaviours.Add(b);
				InitialiseSerialized(b);
			}
			return c;
		}

		/// <summary>
		/// As Unity's serializer does, a script's public field left null holds an empty array, list or string,
		/// or a new instance of its serializable class.
		/// </summary>
		static void InitialiseSerialized(MonoBehaviour b)
		{
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				// Only public fields are filled here; Unity also serializes private fields marked
				// SerializeField, and those stay null.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					Type type = f.FieldType;
					if (f.GetValue(b) != null || typeof(Object).IsAssignableFrom(type)) continue;
					if (type == typeof(string)) f.SetValue(b, "");
					else if (type.IsArray) f.SetValue(b, Array.CreateInstance(type.GetElementType(), 0));
					else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(b, Activator.CreateInstance(type));
					else if (type.IsClass && Attribute.IsDefined(type, typeof(SerializableAttribute)) && type.GetConstructor(Type.EmptyTypes) != null) f.SetValue(b, Activator.CreateInstance(type));
				}
			}
		}

		static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake", null);
		}

		/// <summary>Activating runs Awake where it has not run yet; deactivating sends OnDisable to enabled behaviours.</summary>
		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelf == value || go.destroyed) return;
			go.activeSelf = value;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				// Activation sends Awake where it has not run, but no OnEnable, which Unity sends
				// to each enabled behaviour when its object becomes active.
				if (value && !b.awoken) Awake(b);
				else if (!value && b.awoken && b.isEnabled) Call(b, "OnDisable", null);
			}
		}

		/// <summary>
		/// Copies the object's hierarchy with its components and their fields; references into the copied
		/// hierarchy point at the copies. The copy's root is active (prefabs are kept as inactive objects).
		/// </summary>
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> copies = new List<GameObject>();
			GameObject copy = CopyHierarchy(source, null, map, copies);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.activeSelf = true;
			foreach (GameObject go in copies)
			{
				if (!go.active) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.awoken) Awake(b);
				}
			}
			return map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> copies)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelf = source.activeSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copies.Add(copy);
			map[source] = copy;
			Transform t = copy.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.scale = source.transform.scale;
			if (parent != null)
			{
				t.parentTransform = parent;
				parent.children.Add(t);
			}
			map[source.transform] = t;
			foreach (Component c in source.components)
			{
				if (!(c is Transform)) map[c] = Attach(copy, c.GetType());
			}
			foreach (Transform child in source.transform.children) CopyHierarchy(child.gameObject, t, map, copies);
			return copy;
		}

		static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				// Every instance field is copied, private and non-serialized ones included,
				// whereas Unity's Instantiate copies serialized fields only.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(copy, Remap(f.GetValue(source), map));
				}
			}
			((Component)copy).AfterCopy();
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		/// <summary>Destroys the scene, builds the registered one, then sends OnLevelWasLoaded.</summary>
		static void LoadLevelNow()
		{
			string name = pendingLevel;
			pendingLevel = null;
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parentTransform == null) DestroyNow(go);
			}
			destroys.Clear();
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			scenes[index].Value();
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.awoken && !b.destroyed && b.owner.active) Call(b, "OnLevelWasLoaded", index);
			}
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.awoken && !b.destroyed && b.owner.active) Call(b, "OnApplicationQuit", null);
			}
			quit = true;
		}
	}

	public static class Time
	{
		internal static double now;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}
}
