// Stand-in for UnityEngine.UI and UnityEngine.Events: images, texts and buttons as src/ and the
// scene use them; each says what it shows for the screen text (Engine.Screen).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction _call)
		{
			listeners.Add(_call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
			{
				call();
			}
		}

		/// <summary>
		/// For Instantiate: a listener on a copied object calls the copy.
		/// </summary>
		internal UnityEvent Copy(Dictionary<object, object> _map)
		{
			UnityEvent copy = new UnityEvent();
			foreach (UnityAction call in listeners)
			{
				object target;
				copy.listeners.Add(call.Target != null && _map.TryGetValue(call.Target, out target) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method) : call);
			}
			return copy;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;

		internal override string Shown()
		{
			if (!enabled)
			{
				return "";
			}
			return (sprite != null ? " <" + sprite.name + ">" : "") + (fillAmount < 1f ? " fill " + fillAmount.ToString(CultureInfo.InvariantCulture) : "");
		}
	}

	public class Text : Graphic
	{
		public string text;

		internal override string Shown()
		{
			return enabled && !string.IsNullOrEmpty(text) ? " \"" + text + "\"" : "";
		}
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();

		/// <summary>
		/// A tap reaches the listeners only while the button is interactable and active.
		/// </summary>
		public bool Click()
		{
			if (!interactable || !gameObject.activeInHierarchy)
			{
				return false;
			}
			onClick.Invoke();
			return true;
		}

		internal override string Shown()
		{
			return interactable ? " [tap]" : " [off]";
		}
	}
}
