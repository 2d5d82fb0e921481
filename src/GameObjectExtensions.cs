using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Scene search helpers.
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// Finds a component of the type anywhere under the scene roots, inactive objects included
	/// (FindObjectOfType skips those); null when there is none.
	/// </summary>
	public static Object HardFindClass(Type type)
	{
		var roots = new HashSet<Transform>();
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
		{
			Transform root = t;
			while (root.parent != null)
				root = root.parent;
			if (!roots.Add(root))
				continue;
			foreach (Component c in root.GetComponentsInChildren<Component>(true))
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
		}
		return null;
	}
}
