using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Prefabs are built once, under an inactive holder kept across scene loads, so their scripts never wake.</summary>
public static class Prefabs
{
	static GameObject holder;
	static Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

	public static GameObject Get(string name, Func<GameObject> make)
	{
		if (built.TryGetValue(name, out GameObject p) && p != null) return p;
		if (holder == null)
		{
			holder = new GameObject("Prefabs");
			holder.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(holder);
		}
		p = make();
		p.transform.parent = holder.transform;
		built[name] = p;
		return p;
	}
}
