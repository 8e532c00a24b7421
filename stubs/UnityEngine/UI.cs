// Stand-in for Unity's UI (UnityEngine.UI) and UnityEvent: texts, images, buttons and scrollbars
// whose listeners the scene wires.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action a) { listeners.Add(a); }
		public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
	}

	public class UnityEvent<T>
	{
		readonly List<Action<T>> listeners = new List<Action<T>>();
		public void AddListener(Action<T> a) { listeners.Add(a); }
		public void Invoke(T v) { foreach (Action<T> a in listeners.ToArray()) a(v); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Scrollbar : Behaviour
	{
		/// <summary>
		/// Setting value here neither clamps it to 0..1 nor fires onValueChanged, unlike Unity's
		/// Scrollbar.
		/// </summary>
		public float value;
		public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();
	}
}
