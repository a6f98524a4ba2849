// Stand-in for the Unity engine: only the members that the game's scripts, the start and the tests call.
// It runs the scripts' timing and scene flow for real (messages, coroutines, frames, scene loads) and
// prints one line for what a player would see or hear. Engine is the host side that drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>The host: runs frames, feeds input, loads scenes and keeps what the stand-ins print.</summary>
	public static class Engine
	{
		public static readonly Dictionary<int, Action> SceneBuilders = new Dictionary<int, Action>();
		public static readonly List<string> Log = new List<string>();
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static int Frame;
		internal static bool TouchBegan, TouchHeld, MouseDown;
		internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Say(string line)
		{
			Log.Add(line);
			Console.WriteLine($"{Time.time,7:0.00}  {line}");
		}

		/// <summary>A touch begins; as on a phone, it also counts as a press of mouse button 0.</summary>
		public static void Tap() { TouchBegan = MouseDown = true; }
		/// <summary>A finger stays on the screen over the next frames, or is lifted.</summary>
		public static void Hold(bool held) { TouchHeld = held; }
		public static void Press(KeyCode key) { Keys.Add(key); }
		public static void Click() { MouseDown = true; }

		public static void Reset()
		{
			foreach (GameObject gameObject in Objects.ToList())
			{
				gameObject.Destroy();
			}
			Behaviours.Clear();
			Coroutines.Clear();
			SceneBuilders.Clear();
			Log.Clear();
			Keys.Clear();
			TouchBegan = TouchHeld = MouseDown = false;
			Frame = 0;
			Application.loadedLevel = 0;
			Application.pendingLevel = -1;
			Application.quitRequested = false;
			Handheld.vibrations = 0;
			Screen._orientation = default;
			PlayerPrefs.DeleteAll();
			Social.Active = null;
			GooglePlayGames.PlayGamesPlatform.Reset();
			AppodealAds.Unity.Api.Appodeal.Reset();
		}

		/// <summary>One frame of 1/60 s: Start, Update, coroutines, then a pending scene load.</summary>
		public static void Step()
		{
			Frame++;
			foreach (MonoBehaviour behaviour in Behaviours.ToList())
			{
				if (behaviour.Runs && !behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours.ToList())
			{
				if (behaviour.Runs && behaviour.started)
				{
					// Each frame sends only Start and Update, and only to enabled components on
					// active objects. Unity also sends FixedUpdate, LateUpdate, OnEnable and other
					// messages, and the scripts here never receive them.
					Call(behaviour, "Update");
				}
			}
			foreach (Coroutine coroutine in Coroutines.ToList())
			{
				if (coroutine.owner.destroyed)
				{
					coroutine.done = true;
				}
				else if (!coroutine.done && coroutine.Ready())
				{
					coroutine.Advance();
				}
			}
			Coroutines.RemoveAll(coroutine => coroutine.done);
			Keys.Clear();
			TouchBegan = MouseDown = false;
			if (Application.pendingLevel >= 0)
			{
				LoadPendingLevel();
			}
		}

		public static void Run(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end - 0.0001f && !Application.quitRequested)
			{
				Step();
			}
		}

		static void LoadPendingLevel()
		{
			int level = Application.pendingLevel;
			Application.pendingLevel = -1;
			foreach (GameObject gameObject in Objects.Where(o => o.transform.parent == null && !o.kept).ToList())
			{
				gameObject.Destroy();
			}
			Application.loadedLevel = level;
			Say($"scene {level} loaded");
			if (SceneBuilders.TryGetValue(level, out Action build))
			{
				build();
			}
		}

		/// <summary>Calls a message by name on a component, private or declared on a base class.</summary>
		internal static void Call(Component component, string method)
		{
			Type type = component.GetType();
			if (!_methods.TryGetValue((type, method), out MethodInfo info))
			{
				for (Type declaring = type; declaring != null && info == null; declaring = declaring.BaseType)
				{
					info = declaring.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				_methods[(type, method)] = info;
			}
			info?.Invoke(component, null);
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static void DontDestroyOnLoad(Object target)
		{
			Transform transform = target is GameObject gameObject ? gameObject.transform : ((Component) target).transform;
			while (transform.parent != null)
			{
				transform = transform.parent;
			}
			transform.gameObject.kept = true;
		}

		// As in the engine, a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other is null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class GameObject : Object
	{
		public Transform transform;
		public string tag = "Untagged";
		internal bool kept;
		readonly List<Component> _components = new List<Component>();
		bool _active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.Objects.Add(this);
		}

		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (_active != value)
			{
				// This only prints a line and sends no OnEnable or OnDisable message, unlike
				// Unity, which sends them when an object is activated or deactivated.
				_active = value;
				Engine.Say($"{name} {(value ? "shown" : "hidden")}");
			}
		}

		public T AddComponent<T>() where T : Component, new() { return AddComponent<T>(null); }

		/// <summary>fields stands in for the values that a scene sets on the component before its Awake.</summary>
		public T AddComponent<T>(Action<T> fields) where T : Component, new()
		{
			T component = new T { gameObject = this, name = name };
			if (component is Transform replacement)
			{
				Transform old = transform;
				replacement.localPosition = old.localPosition;
				replacement.localScale = old.localScale;
				replacement.children.AddRange(old.children);
				old.children.ForEach(child => child.parentTransform = replacement);
				replacement.parentTransform = old.parentTransform;
				if (old.parentTransform != null)
				{
					List<Transform> siblings = old.parentTransform.children;
					siblings[siblings.IndexOf(old)] = replacement;
				}
				transform = replacement;
				return component;
			}
			_components.Add(component);
			fields?.Invoke(component);
			if (component is MonoBehaviour behaviour)
			{
				Engine.Behaviours.Add(behaviour);
				// Awake is sent at once even on an inactive object. Unity holds Awake back for a
				// component added to an inactive object until that object is activated.
				Engine.Call(behaviour, "Awake");
			}
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			return transform as T ?? _components.OfType<T>().FirstOrDefault();
		}

		public void SendMessage(string methodName)
		{
			foreach (Component component in _components.ToList())
			{
				// A component without the method is skipped silently. Unity's default SendMessage
				// logs an error when no component receives the message.
				Engine.Call(component, methodName);
			}
		}

		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		internal void Destroy()
		{
			transform.children.ToList().ForEach(child => child.gameObject.Destroy());
			destroyed = transform.destroyed = true;
			_components.ForEach(component => component.destroyed = true);
			Engine.Behaviours.RemoveAll(behaviour => behaviour.destroyed);
			Engine.Objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		internal Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					// As with SetActive, this only prints; Unity would send OnEnable or OnDisable
					// to scripts.
					_enabled = value;
					OnEnabledChanged();
				}
			}
		}

		protected virtual void OnEnabledChanged() { Engine.Say($"{name} {GetType().Name} {(enabled ? "enabled" : "disabled")}"); }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal bool Runs { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			Engine.Coroutines.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			routine.done = true;
		}

		public void StopAllCoroutines() { Engine.Coroutines.ForEach(coroutine => coroutine.done |= coroutine.owner == this); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		int _yieldFrame;
		float _resumeAt;

		internal bool Ready()
		{
			if (Engine.Frame <= _yieldFrame)
			{
				return false;
			}
			return routine.Current is Coroutine other ? other.done : Time.time >= _resumeAt;
		}

		internal void Advance()
		{
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			_yieldFrame = Engine.Frame;
			_resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
		}
	}

	public class StateMachineBehaviour
	{
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public struct AnimatorStateInfo { }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> _flags = new Dictionary<string, bool>();
		/// <summary>The state machine behaviours that the controller would hold.</summary>
		public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

		public bool GetBool(string flag) { return _flags.TryGetValue(flag, out bool value) && value; }

		public void SetBool(string flag, bool value)
		{
			_flags[flag] = value;
			Engine.Say($"{name} animator: {flag} = {value}");
		}

		/// <summary>Host side: the current state is left, as when its animation ends.</summary>
		public void ExitState()
		{
			behaviours.ForEach(behaviour => behaviour.OnStateExit(this, new AnimatorStateInfo(), 0));
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Unlike Unity, which takes the first enabled camera tagged MainCamera, this ignores
		/// whether the Camera is enabled.
		/// </summary>
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
	}

	public class CanvasGroup : Component { public bool blocksRaycasts; }
	public class Light : Behaviour { public float intensity; }
	public class BoxCollider2D : Behaviour { }

	public class Material
	{
		public string name;
		public Material(string name) { this.name = name; }
	}

	public class SpriteRenderer : Behaviour
	{
		public Material material;
		public int sortingOrder;
		public Color color;
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
	}

	public class AudioClip
	{
		public string name;
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Engine.Say($"sound {clip?.name} plays");
		}

		public void Stop()
		{
			if (isPlaying)
			{
				isPlaying = false;
				Engine.Say($"sound {clip?.name} stops");
			}
		}
	}

	public static class Handheld
	{
		public static int vibrations;
		public static void Vibrate()
		{
			vibrations++;
			Engine.Say("vibrate");
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		// Approximate, as in the engine: closer than 1e-5.
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
		}

		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 v && this == v; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
		}
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return a * (1 - t) + b * t;
		}
	}

	public static class Random
	{
		static readonly System.Random _random = new System.Random();

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
				{
					v = new Vector3((float) _random.NextDouble() * 2 - 1, (float) _random.NextDouble() * 2 - 1, (float) _random.NextDouble() * 2 - 1);
				}
				while (v.x * v.x + v.y * v.y + v.z * v.z > 1);
				return v;
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// Every frame lasts exactly 1/60 s, and time is frames divided by 60. So WaitForSeconds(1)
		/// yielded on frame 120 resumes when time reaches 3, about frame 180. In Unity, frame times
		/// vary.
		/// </summary>
		public static float deltaTime { get { return 1 / 60f; } }
		public static float time { get { return (float) (Engine.Frame / 60.0); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Say(message?.ToString()); }
	}

	public enum ScreenOrientation { Portrait = 1 }

	public static class Screen
	{
		internal static ScreenOrientation _orientation;

		public static ScreenOrientation orientation
		{
			get { return _orientation; }
			set
			{
				_orientation = value;
				Engine.Say($"screen {value}");
			}
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
		public static bool HasKey(string key) { return _ints.ContainsKey(key); }
		public static int GetInt(string key) { return _ints.TryGetValue(key, out int value) ? value : 0; }
		public static void SetInt(string key, int value) { _ints[key] = value; }
		/// <summary>
		/// Values live only in memory and Save does nothing, whereas Unity writes PlayerPrefs to
		/// storage. Only ints are kept.
		/// </summary>
		public static void Save() { }
		public static void DeleteAll() { _ints.Clear(); }
	}

	public class HideInInspector : Attribute { }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		internal static int pendingLevel = -1;
		public static bool quitRequested { get; internal set; }
		public static string bundleIdentifier;

		public static void LoadLevel(int index) { pendingLevel = index; }

		public static void Quit()
		{
			quitRequested = true;
			Engine.Say("quit");
		}

		/// <summary>
		/// The URL is printed, never opened.
		/// </summary>
		public static void OpenURL(string url) { Engine.Say($"open {url}"); }
	}

	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Stationary }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		public static int touchCount { get { return Engine.TouchBegan || Engine.TouchHeld ? 1 : 0; } }
		/// <summary>
		/// The index is ignored, and the phase is only ever Began or Stationary. There is never a
		/// Moved or Ended phase, as Unity can report.
		/// </summary>
		public static Touch GetTouch(int index) { return new Touch { phase = Engine.TouchBegan ? TouchPhase.Began : TouchPhase.Stationary }; }
		public static bool GetKeyDown(KeyCode key) { return Engine.Keys.Contains(key); }
		/// <summary>
		/// Only button 0 can ever report a press.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.MouseDown; }
	}

	public static class Social
	{
		/// <summary>
		/// This is null after Engine.Reset until PlayGamesPlatform.Activate runs, so any Social
		/// call before that throws. Unity supplies a default platform instead.
		/// </summary>
		public static ISocialPlatform Active;
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
		bool completed { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string id, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void LoadAchievements(Action<IAchievement[]> callback);
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void Invoke() { _listeners.ToList().ForEach(call => call()); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		protected override void OnEnabledChanged() { Engine.Say($"{name} {(enabled ? "shown" : "hidden")}"); }
	}

	public class Image : Graphic { }

	public class Text : Graphic
	{
		string _text = string.Empty;
		public int fontSize;

		public string text
		{
			get { return _text; }
			set
			{
				_text = value;
				Engine.Say($"{name} text \"{value}\"");
			}
		}
	}
}
