// Small helpers shared by the scene builders (example/Scenes/*Scene.cs): plain objects, UI objects with an
// Image, texts, and buttons wired to a method. Class name Make, because every builder has a method named Build.
// Others may append helpers at the END of this file.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Make
{
	// An object with the given components under parent (a root object when parent is null), at the parent's origin.
	public static GameObject Obj(string name, Transform parent, params Type[] comps)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in comps)
		{
			go.AddComponent(t);
		}
		if (parent != null)
		{
			go.transform.SetParent(parent);
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}

	// A UI object: RectTransform (100x100) and the given components.
	public static GameObject UI(string name, Transform parent, params Type[] comps)
	{
		GameObject go = Obj(name, parent, typeof(RectTransform));
		go.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
		foreach (Type t in comps)
		{
			go.AddComponent(t);
		}
		return go;
	}

	// A UI object with an Image of the given alpha (a faded-out mask or panel has alpha 0 and takes no raycasts).
	public static Image Image(string name, Transform parent, float alpha = 1f)
	{
		Image image = UI(name, parent, typeof(Image)).GetComponent<Image>();
		Color c = image.color;
		c.a = alpha;
		image.color = c;
		image.raycastTarget = alpha > 0;
		return image;
	}

	// A UI object with a Text.
	public static Text Text(string name, Transform parent, string text = "", float alpha = 1f)
	{
		Text t = UI(name, parent, typeof(Text)).GetComponent<Text>();
		t.text = text;
		Color c = t.color;
		c.a = alpha;
		t.color = c;
		return t;
	}

	// A button (Image + Button) calling onClick; with a label, a "Text" child holds it.
	public static Button Button(string name, Transform parent, UnityAction onClick, string label = null)
	{
		GameObject go = UI(name, parent, typeof(Image), typeof(Button));
		Button b = go.GetComponent<Button>();
		if (onClick != null)
		{
			b.onClick.AddListener(onClick);
		}
		if (label != null)
		{
			Text(nameof(UnityEngine.UI.Text), go.transform, label);
		}
		return b;
	}

	// A root "Canvas" (Canvas, RectTransform 1080x1920) with the given extra components.
	public static GameObject Canvas(string name = "Canvas", params Type[] comps)
	{
		GameObject go = UI(name, null, typeof(Canvas));
		go.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, 1920);
		foreach (Type t in comps)
		{
			go.AddComponent(t);
		}
		return go;
	}

	// The "Main Camera": Camera (orthographic, size 5) at z -10 and the given components (the scene's controller).
	public static GameObject Camera(params Type[] comps)
	{
		GameObject go = Obj("Main Camera", null, typeof(Camera));
		go.transform.position = new Vector3(0, 0, -10);
		foreach (Type t in comps)
		{
			go.AddComponent(t);
		}
		return go;
	}

	// A prefab: an inactive object the scene's fields reference (Instantiate keeps it inactive or activates clones).
	public static GameObject Prefab(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	// Scales x to 0 (a closed panel that opens by scaling x up to its y scale).
	public static T Closed<T>(T c) where T : Component
	{
		c.transform.localScale = new Vector3(0, 1, 1);
		return c;
	}

	public static GameObject Closed(GameObject go)
	{
		go.transform.localScale = new Vector3(0, 1, 1);
		return go;
	}
}
