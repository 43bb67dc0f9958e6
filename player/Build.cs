/*
 * Creates objects for the scene builders. Obj makes a named GameObject, optionally parented,
 * tagged or inactive, and every other helper starts from it and then adds components. The UI
 * helpers add a RectTransform before the UI component. Button also adds an Image and, when given a
 * label, a child Text named "Text". On wires a persistent click listener and returns the button so
 * calls can chain. Shape, Material, Mesh, Clip and Sprite make placeholder assets that carry a
 * name and little else.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Small helpers for the scene builders: objects, UI and blank placeholder art.</summary>
public static class Build
{
	public static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		if (tag != null) go.tag = tag;
		// Deactivation comes after parenting and tagging. Anything later created under an inactive
		// object is inactive in the hierarchy as well.
		if (!active) go.SetActive(false);
		return go;
	}

	/// <summary>
	/// A bare null parent matches both overloads, so callers cast it to Transform or GameObject. A
	/// null GameObject here means the scene root.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent, bool active = true, string tag = null)
	{
		return Obj(name, parent == null ? null : parent.transform, active, tag);
	}

	public static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static GameObject Canvas(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		go.AddComponent<RectTransform>();
		go.AddComponent<Canvas>();
		return go;
	}

	public static Text Text(string name, GameObject parent, string text = "", bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		go.AddComponent<RectTransform>();
		Text t = go.AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Button Button(string name, GameObject parent, string label = null, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		go.AddComponent<RectTransform>();
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		// The label is a child named "Text", and callers that keep a button's label fetch it with
		// GetComponentInChildren<Text>. Without a label the button has no Text at all.
		if (label != null) Text("Text", go, label);
		return b;
	}

	/// <summary>Wires the button to call METHOD (with a fixed argument) on the target, as the scene's inspector does.</summary>
	public static Button On(this Button button, MonoBehaviour target, string method, object argument = null)
	{
		// Persistent listeners keep their target, method and argument by index, which is what the
		// player's Click and Show read back.
		button.onClick.AddPersistentListener(target, method, argument);
		return button;
	}

	public static Image Image(string name, GameObject parent, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		go.AddComponent<RectTransform>();
		return go.AddComponent<Image>();
	}

	public static Slider Slider(string name, GameObject parent, float value = 1f)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<RectTransform>();
		Slider s = go.AddComponent<Slider>();
		s.value = value;
		return s;
	}

	public static Toggle Toggle(string name, GameObject parent, bool on = true)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<RectTransform>();
		Toggle t = go.AddComponent<Toggle>();
		t.isOn = on;
		return t;
	}

	/// <summary>A blank placeholder shape: a renderer with its own material, a mesh of the given size and a box collider.</summary>
	public static GameObject Shape(string name, GameObject parent, Material material = null, Vector3? size = null, string tag = null)
	{
		GameObject go = Obj(name, parent, true, tag);
		go.AddComponent<MeshFilter>().sharedMesh = Mesh(name, size ?? new Vector3(1, 1, 1));
		// A shape given no material gets its own new white one rather than a shared one, while a
		// passed material stays shared.
		go.AddComponent<MeshRenderer>().sharedMaterial = material ?? Material(name, Color.white);
		go.AddComponent<BoxCollider>();
		return go;
	}

	public static Material Material(string name, Color color)
	{
		return new Material { name = name, color = color };
	}

	public static Mesh Mesh(string name, Vector3 size, int blendShapes = 0)
	{
		return new Mesh { name = name, bounds = new Bounds(Vector3.zero, size), blendShapeCount = blendShapes };
	}

	public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	public static Sprite Sprite(string name) { return new Sprite { name = name }; }

	public static AudioSource Audio(GameObject go, string clip = null)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		if (clip != null) a.clip = Clip(clip);
		return a;
	}
}
