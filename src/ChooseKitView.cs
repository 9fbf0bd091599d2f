/*
 * Kit picker for the player's side and the opponent. create loads the prefab and sets the league
 * flag. Start waits frame by frame until the friend avatar exposes a non-empty id list and then
 * fills the list. Tabs choose which side onSelectKit writes to: LeagueClothesSession in league,
 * Cookie otherwise. close refuses identical kits. onBack animates out and destroys the view after
 * 1.05 s, and OnDestroy then fires onClose.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class ChooseKitView : MonoBehaviour {
	public GameObject avatarFriend;
	public GameObject avatarEnemy;
	public Button oBtn;
	public Button tBtn;
	public SimpleVList list;
	public Transform pos1;
	public Transform pos2;
	public System.Action onClose;
	/// <summary>
	/// Set by create after Instantiate, so Awake sees false but Start sees the real value.
	/// </summary>
	public bool forLeague = false;
	
	private bool _chooseFriend = true;
	
	public static ChooseKitView create(bool forLeague = false) {
		GameObject prefab = Resources.Load<GameObject>("ui/ChooseKitView");
		GameObject go = Instantiate(prefab);
		ChooseKitView view = go.GetComponent<ChooseKitView>();
		view.forLeague = forLeague;
		return view;
	}
	
	void Awake() {
		avatarFriend.GetComponent<APlayer>().isFriend = true;
		avatarEnemy.GetComponent<APlayer>().isFriend = false;
	}
	
	private IEnumerator Start() {
		List<int> idList = new List<int>();
		
		// Yields before each check, so polling happens once per frame until a non-empty list
		// arrives.
		while(true) {
			yield return null;
			
			if (forLeague) {
				APlayer p = avatarFriend.GetComponent<APlayer>();
				if (p.idList == null) {
					continue;
				}
				// Copied so reordering leaves the avatar's list untouched; the current kit moves
				// to the front. Example: [4,7,9] with myKit 9 gives [9,4,7].
				idList = new List<int>(p.idList);
				int idx = idList.FindIndex(k => k == LeagueClothesSession.myKit);
				if (idx >= 0) {
					idList.RemoveAt(idx);
					idList.Insert(0, LeagueClothesSession.myKit);
				}
			} else {
				// Outside league mode the avatar's list is used directly.
				idList = avatarFriend.GetComponent<APlayer>().idList;
			}
			
			if (idList != null && idList.Count > 0) {
				break;
			}
		}
		
		for (int i = 0; i < idList.Count; i ++) {
			SimpleVList.DataItem item = new SimpleVList.DataItem();
			// index is the position in the possibly reordered list, and data is the kit id.
			item.index = i;
			item.data = idList[i];
			
			list.append(item);
		}
		
		// Selecting the friend tab here also plays the click sound once when the view opens.
		onFriend();
		
		list.refreshView();
	}
	
	public void onFriend(){
		SoundManager.playSound(SoundManager.instance.btnClick, 0, 1.0f, 1.0f);
		_chooseFriend = true;
		refreshView();
	}
	
	public void onEnemy() {
		SoundManager.playSound(SoundManager.instance.btnClick, 0, 1.0f, 1.0f);
		_chooseFriend = false;
		refreshView();
	}
	
	public bool chooseFriendKit {
		get {
			return _chooseFriend;
		}
	}
	
	/// <summary>
	/// The selected side gets the bright light, a white label, and its shadow and cator shown; the
	/// other side is dimmed. oBtn is interactable while the friend side is selected, tBtn
	/// otherwise.
	/// </summary>
	private void refreshView() {
		oBtn.interactable = _chooseFriend;
		tBtn.interactable = !_chooseFriend;
		
		avatarFriend.GetComponentInChildren<Light> ().intensity = _chooseFriend ? 0.85f : 0.1f;
		avatarEnemy.GetComponentInChildren<Light> ().intensity = !_chooseFriend ? 0.85f : 0.1f;
		
		avatarFriend.GetComponentInChildren<TextMesh> ().color = _chooseFriend ? Color.white : Color.gray;
		avatarEnemy.GetComponentInChildren<TextMesh> ().color = ! _chooseFriend ? Color.white : Color.gray;

		avatarFriend.transform.Find ("shadow").gameObject.SetActive (_chooseFriend);
		avatarEnemy.transform.Find ("shadow").gameObject.SetActive (!_chooseFriend);

		avatarFriend.transform.Find ("cator").gameObject.SetActive (_chooseFriend);
		avatarEnemy.transform.Find ("cator").gameObject.SetActive (!_chooseFriend);
	}
	
	public void refreshAvatar() {
		avatarFriend.GetComponentInChildren<ClothManager> ().refreshView ();
		avatarEnemy.GetComponentInChildren<ClothManager>().refreshView();
	}
	
	/// <summary>
	/// On identical kits an alert is shown and the view stays open.
	/// </summary>
	public void close() {
		if (forLeague) {
			if (LeagueClothesSession.myKit == LeagueClothesSession.enemeyKit) {
				Alert.create (LM.getText("sameKitAlert"));
				return;
			}
		} else {
			if (Cookie.friendCloth == Cookie.enemyCloth) {
				Alert.create (LM.getText("sameKitAlert"));
				return;
			}
		}

		onBack();
	}
	
	public void onBack() {
		RenderAppearEffect[] effects = GetComponentsInChildren<RenderAppearEffect> ();
		for (int i =0 ; i < effects.Length; i ++) {
			effects[i].disappear();
		}
		
		// Disabling the raycaster blocks further clicks and also stops Escape in Update from
		// calling onBack again.
		GetComponent<GraphicRaycaster>().enabled = false;

		DelayCall.call ((p) => {
			Destroy (gameObject);
			// The start page is recreated only outside league mode.
			if (!forLeague)
			StartPageView.create ();
		}, 1.05f, null);
		
		hideBtn ();
		avatarFriend.transform.DOMoveX (pos1.position.x - 5, 0.95f).SetDelay(0.15f);
		avatarEnemy.transform.DOMoveX (pos2.position.x + 5, 0.95f).SetDelay(0.15f);
	}
	
	public void hideBtn() {
		transform.Find ("Panel/btnBg").GetComponent<Animator>().SetTrigger("hide");
		transform.Find ("Panel/tab").GetComponent<CanvasGroup>().DOFade(0f, 0.8f);
	}
	
	void Update() {
		// Escape works only before the exit has started.
		if (Input.GetKeyUp (KeyCode.Escape) && GetComponent<GraphicRaycaster>().enabled) {
			onBack();
		}
	}
	
	public void onSelectKit(int id) {
		if (forLeague) {
			if (chooseFriendKit) {
				LeagueClothesSession.myKit = id;
				Debug.LogWarning("set friend kit for league " + LeagueClothesSession.myKit);
			} else {
				LeagueClothesSession.enemeyKit = id;
				Debug.LogWarning("set enemy kit for league " + LeagueClothesSession.enemeyKit);
			}
		} else {
			if (chooseFriendKit) {
				Cookie.friendCloth = id;
				Debug.LogWarning("set friend kit " + Cookie.friendCloth);
			} else {
				Cookie.enemyCloth = id;
				Debug.LogWarning("set enemy kit " + Cookie.enemyCloth);
			}
		}

		refreshAvatar ();
	}

	/// <summary>
	/// Fires on any destruction of the view, including a scene unload, not only after onBack.
	/// </summary>
	void OnDestroy() {
		if (onClose != null) {
			onClose();
		}
	}
}
