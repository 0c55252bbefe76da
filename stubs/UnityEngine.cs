// Stand-in for the Unity engine (UnityEngine): the object model, the life cycle and frame loop,
// coroutines and the screen printed as text; only what src/ calls. It draws nothing. The host
// program in play/ builds the scene and calls Engine.Load, Engine.Frame and Engine.Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static T Instantiate<T>(T original) where T : Object
		{
			return Instantiate(original, null);
		}

		/// <summary>
		/// Copies a GameObject with its children and components and wakes the copy; references to
		/// objects inside the copied tree point at their copies, other references are kept.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			var map = new Dictionary<object, object>();
			GameObject copy = ((GameObject)(Object)original).Copy(parent, map);
			foreach (Component component in map.Values.OfType<Component>())
			{
				for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(component);
						if (value is Events.UnityEvent unityEvent)
						{
							field.SetValue(component, unityEvent.Copy(map));
						}
						else if (value is Object && map.TryGetValue(value, out object mapped))
						{
							field.SetValue(component, mapped);
						}
					}
				}
			}
			Engine.Wake(copy);
			return (T)(Object)copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// A new object is a root of the scene; the host takes a prefab out of Engine.roots.
		/// </summary>
		public GameObject(string _name)
		{
			name = _name;
			transform = AddComponent<RectTransform>();
			Engine.roots.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool _value)
		{
			if (activeSelf != _value)
			{
				activeSelf = _value;
				Engine.Wake(this);
			}
		}

		internal GameObject Copy(Transform _parent, Dictionary<object, object> _map)
		{
			GameObject copy = new GameObject(name);
			copy.activeSelf = activeSelf;
			copy.transform.parent = _parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			_map[this] = copy;
			_map[transform] = copy.transform;
			foreach (Component component in components.Skip(1))
			{
				Component componentCopy = component.CopyTo(copy);
				copy.components.Add(componentCopy);
				_map[component] = componentCopy;
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Copy(copy.transform, _map);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// What the component shows on the screen text; nothing by default.
		/// </summary>
		internal virtual string Shown()
		{
			return "";
		}

		internal Component CopyTo(GameObject _gameObject)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = _gameObject;
			return copy;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) { parentTransform.children.Remove(this); } else { Engine.roots.Remove(gameObject); }
				parentTransform = value;
				if (value != null) { value.children.Add(this); } else { Engine.roots.Add(gameObject); }
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		/// <summary>
		/// Turning a woken, active behaviour on runs its OnEnable.
		/// </summary>
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				bool wasEnabled = isEnabled;
				isEnabled = value;
				if (value && !wasEnabled && this is MonoBehaviour behaviour && behaviour.awoken && gameObject.activeInHierarchy)
				{
					Engine.Send(behaviour, "OnEnable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(IEnumerator _routine)
		{
			Engine.Run(this, _routine);
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float _seconds)
		{
			seconds = _seconds;
		}
	}

	/// <summary>
	/// The scene's life cycle: Awake once when an object is first active, OnEnable whenever it turns
	/// on, Start before the first Update, Update each frame, then the coroutines that are due.
	/// </summary>
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
		}

		public static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static bool loaded;

		public static void Reset()
		{
			roots.Clear();
			routines.Clear();
			loaded = false;
			Time.time = 0f;
			Application.quit = false;
		}

		public static void Load()
		{
			loaded = true;
			foreach (GameObject root in roots.ToArray())
			{
				Wake(root);
			}
		}

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.awoken && !behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
				{
					Send(behaviour, "Update");
				}
			}
			foreach (Routine routine in routines.ToArray())
			{
				if (!routine.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(routine);
				}
				else if (Time.time >= routine.resumeAt)
				{
					Step(routine);
				}
			}
			Input.pressed = null;
		}

		/// <summary>
		/// The active objects in scene order, parents before their children.
		/// </summary>
		public static IEnumerable<GameObject> Active()
		{
			return roots.ToArray().SelectMany(Active);
		}

		static IEnumerable<GameObject> Active(GameObject _gameObject)
		{
			if (!_gameObject.activeSelf)
			{
				return Enumerable.Empty<GameObject>();
			}
			return new[] { _gameObject }.Concat(_gameObject.transform.children.ToArray().SelectMany(c => Active(c.gameObject)));
		}

		/// <summary>
		/// The screen as text: a line for each active object that shows something, indented under
		/// the nearest such parent.
		/// </summary>
		public static string Screen()
		{
			var text = new StringBuilder();
			foreach (GameObject root in roots)
			{
				Print(root, 0, text);
			}
			return text.ToString();
		}

		static void Print(GameObject _gameObject, int _depth, StringBuilder _text)
		{
			if (!_gameObject.activeSelf)
			{
				return;
			}
			string shown = string.Concat(_gameObject.components.Select(c => c.Shown()));
			if (shown != "")
			{
				_text.Append(' ', _depth * 2).Append(_gameObject.name).Append(shown).Append('\n');
				_depth++;
			}
			foreach (Transform child in _gameObject.transform.children)
			{
				Print(child.gameObject, _depth, _text);
			}
		}

		internal static void Wake(GameObject _gameObject)
		{
			if (!loaded || !_gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in _gameObject.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!behaviour.awoken)
				{
					behaviour.awoken = true;
					Send(behaviour, "Awake");
				}
				if (behaviour.enabled && _gameObject.activeInHierarchy)
				{
					Send(behaviour, "OnEnable");
				}
			}
			foreach (Transform child in _gameObject.transform.children.ToArray())
			{
				Wake(child.gameObject);
			}
		}

		internal static void Send(MonoBehaviour _behaviour, string _message)
		{
			MethodInfo method = _behaviour.GetType().GetMethod(_message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (method != null)
			{
				method.Invoke(_behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		/// <summary>
		/// Runs a coroutine to its first yield now; the rest goes on in the frames, until its object
		/// is deactivated.
		/// </summary>
		internal static void Run(MonoBehaviour _owner, IEnumerator _steps)
		{
			Routine routine = new Routine { owner = _owner, steps = _steps };
			routines.Add(routine);
			Step(routine);
		}

		static void Step(Routine _routine)
		{
			if (!_routine.steps.MoveNext())
			{
				routines.Remove(_routine);
				return;
			}
			WaitForSeconds wait = _routine.steps.Current as WaitForSeconds;
			_routine.resumeAt = Time.time + (wait != null ? wait.seconds : 0f);
		}
	}
}
