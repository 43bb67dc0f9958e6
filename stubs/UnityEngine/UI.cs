// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.Events): components that keep their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.Events
{
	/// <summary>An event holding the calls that the scene wires to it in the inspector: a target, a method and a fixed argument.</summary>
	public class UnityEvent
	{
		readonly List<(MonoBehaviour target, string method, object argument)> calls = new List<(MonoBehaviour, string, object)>();

		/// <summary>Wires a call, as the editor does when a scene is laid out.</summary>
		public void AddPersistentListener(MonoBehaviour target, string methodName, object argument = null) { calls.Add((target, methodName, argument)); }

		public int GetPersistentEventCount() { return calls.Count; }

		public Object GetPersistentTarget(int index) { return calls[index].target; }

		public string GetPersistentMethodName(int index) { return calls[index].method; }

		public object GetPersistentArgument(int index) { return calls[index].argument; }

		public void Invoke()
		{
			foreach (var call in calls.ToArray())
				if (call.target != null) Host.Call(call.target, call.method, call.argument);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		Color graphicColor = Color.white;
		public virtual Color color { get { return graphicColor; } set { graphicColor = value; } }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		string content = "";
		public int fontSize = 14;
		public virtual string text { get { return content; } set { content = value; } }
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Selectable : EventSystems.UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		float sliderValue;
		public float minValue;
		public float maxValue = 1f;
		public virtual float value { get { return sliderValue; } set { sliderValue = Mathf.Clamp(value, minValue, maxValue); } }
	}

	public class Toggle : Selectable
	{
		public bool isOn = true;
	}
}
