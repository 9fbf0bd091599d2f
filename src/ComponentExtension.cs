/*
 * Extension shortcuts that find a child by relative path and return its Text or Button component.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ComponentExtension
{
	public static Text GetTText(this Component c, string path)
	{
		return c.transform.Find(path).GetComponent<Text>();
	}

	public static Button GetTButton(this Component c, string path)
	{
		return c.transform.Find(path).GetComponent<Button>();
	}
}
