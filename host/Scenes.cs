// The host's scene table: each scene is the list of root prefabs (Resources paths) it starts with, in build order.
// The tests load scenes through it too.
using UnityEngine.SceneManagement;

public static class Scenes
{
	public const string First = "Init";

	public static void Register()
	{
		SceneManager.Scenes.Clear();
		Add(First, "prefabs/InitLang", "prefabs/SoundManager", "ui/UIBg", "prefabs/UICamera", "prefabs/Purchaser", "prefabs/ADManager", "prefabs/UAManager",
			"prefabs/NotificationControler");
		Add("StartScene", "ui/StartPageView");
	}

	static void Add(string name, params string[] roots) =>
		SceneManager.Scenes.Add(new System.Collections.Generic.KeyValuePair<string, string[]>(name, roots));
}
