// The host's scene table: each scene is the list of root prefabs (Resources paths) it starts with, in build order.
// The tests load scenes through it too.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	public const string First = "Init";

	public static void Register()
	{
		// The project's physics settings: the ball and the players' jumps assume a gravity of 14, the layer
		// "onlyCollideGround" meets the ground only, and the ball passes a teammate's body ("friend"): his triggers
		// take it, and the shooter turned toward the aim does not block his own shot.
		Physics.gravity = new Vector3(0, -14, 0);
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("friend"), LayerMask.NameToLayer("ball"));
		for (int i = 0; i < 32; i++)
			if (i != LayerMask.NameToLayer("ground")) Physics.IgnoreLayerCollision(LayerMask.NameToLayer("onlyCollideGround"), i);
		SceneManager.Scenes.Clear();
		Add(First, "prefabs/InitLang", "prefabs/SoundManager", "ui/UIBg", "prefabs/UICamera", "prefabs/Purchaser", "prefabs/ADManager", "prefabs/UAManager",
			"prefabs/NotificationControler", "prefabs/FBManager");
		Add("StartScene", "ui/StartPageView");
		Add("LeagueScene", "ui/league/LeagueCreateOrLoadView");
		Add("ReplayScene", "ui/replay/ReplayView");
		Add("KickScene", "prefabs/kick/GameSession", "prefabs/kick/Field", "prefabs/kick/Keeper");
	}

	static void Add(string name, params string[] roots) =>
		SceneManager.Scenes.Add(new System.Collections.Generic.KeyValuePair<string, string[]>(name, roots));
}
