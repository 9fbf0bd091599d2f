/*
 * Applies a kit's materials to ten named body-part children. refreshView picks the kit from league
 * session kits or saved Cookie choices, lets replay data override it, and gives keepers
 * GameSession.keeperCloth over all of these; each part then loads its material from Resources
 * under clothes/<kit>/.
 */
using UnityEngine;

public class ClothManager : MonoBehaviour {
	static string[] parts = new string[]{"head", "body", "upArmLeft","downArmLeft","upArmRight","downArmRight", "upLegLeft","downLegLeft","upLegRight", "downLegRight"};

    int clothID = 1;

	// Use this for initialization
	void Start () {
        refreshView();
	}

	string GetMatName(string partName)
	{
		// Left and right upper arms, upper legs and lower legs share one material; other names,
		// including lower arms, are used as given.
		if(partName == "upArmLeft")
			return "upArm";
		if(partName=="upArmRight")
			return "upArm";
		if(partName=="upLegLeft")
			return "upLeg";
		if(partName=="upLegRight")
			return "upLeg";
		if(partName == "downLegLeft")
			return "downLeg";
		if(partName == "downLegRight")
			return "downLeg";
	
		return partName;
	}

    public void refreshView()
    {
		APlayer ply = GetComponentInParent<APlayer> ();

		if (GameSession.mode == GameMode.LEAGUE) {
			if(ply.isFriend)
			{
				clothID = LeagueClothesSession.myKit;
			}else{
				clothID = LeagueClothesSession.enemeyKit;
			}
		} else {
			if (ply.isFriend) {
				clothID = Cookie.friendCloth;
			} else {
				clothID = Cookie.enemyCloth;
			}
		}

			if(GameSession.isReplay)
			{
				if(ply.isFriend){
					clothID = ReplayManager.data.kit1;
				}else{
					clothID = ReplayManager.data.kit2;
				}
			}

		if (ply.isKeeper)
		{
			clothID = GameSession.keeperCloth;
		}

		int len = parts.Length;

		for(int i=0;i<len;i++)
		{
			string matName = GetMatName(parts[i]);

			Material mat = Resources.Load<Material>("clothes/"+clothID+"/"+matName);

			// A missing kit material falls back to the default skin; parts with no material or no
			// child are skipped.
			if(mat==null)
			{
				mat = Resources.Load<Material>("clothes/default/skin");
			}

			if(mat==null)continue;

			Transform tf = transform.Find(parts[i]);

			if(tf==null)continue;

			tf.GetComponent<MeshRenderer>().sharedMaterial = mat;
			tf.GetComponent<MeshRenderer>().receiveShadows = false;

		}
	}
}
