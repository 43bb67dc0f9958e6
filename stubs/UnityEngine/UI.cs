// Stand-in for Unity UI (UnityEngine.UI and UnityEngine.EventSystems): components that keep their state; nothing is drawn.
using UnityEngine.UI;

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

	public class Button : Selectable { }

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
