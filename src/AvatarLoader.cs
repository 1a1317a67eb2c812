/*
 * Puts avatar body and eye-part sprites onto Image components by loading asset bundles through a
 * CachingLoadAssetBundle created in Awake. SetAvatarImg loads the body sprite into Avatar, then
 * the eye part into EyesClose, falling back to the Empty sprite when the item has no part file.
 * Each load takes the sprite named after the file from the bundle and then calls
 * AppUtil.ReleaseMemory.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarLoader : MonoBehaviour {

	public static AvatarLoader Instance;
	public GameObject Avatar;
	public GameObject EyesClose;
	public Sprite Empty;

	CachingLoadAssetBundle cachingLoadAssetBundle;

	void Awake () {
		// The first instance to wake keeps the static Instance; later ones still get their own
		// bundle loader.
		if (Instance == null) {
			Instance = this;
		}
		cachingLoadAssetBundle = gameObject.AddComponent<CachingLoadAssetBundle> ();
	}
	void OnEnable () {
		SetDefaultAvatar ();
	}

	public void SetDefaultAvatar () {
		// Runs only after the prologue; hasWeapon is fixed to false, so this branch goes straight
		// to SetNakedImg.
		if (MypageSceneController.FinishPrologue) {
			bool hasWeapon = false;//しばらくfalse
			if (!hasWeapon) {
				SetNakedImg ();
			}
		}
	}

	public void SetAvatarImg (CharaItem item) {
		if (StringUtil.isNotNullOrNotEmpty (item.file_name)) {
			SetData (Avatar, item);
			SetAvatarEyesImg (item);
		}
	}

	public void SetAvatarEyesImg (CharaItem item) {
		if (StringUtil.isNotNullOrNotEmpty (item.t_item_avatar.parts_file)) {
			SetPartsData (EyesClose, item);
		} else {
			EyesClose.GetComponent<Image> ().sprite = Empty;
		}
	}

	public void SetNakedImg () {
	}

	public void SetData (GameObject obj ,string fileName) {
		if (fileName != null) {
			// The string overloads request cache version 1, while the CharaItem overloads use the
			// item's avatar version.
			cachingLoadAssetBundle.LoadAssetBundle ("https://game-server.example/assets/item/avatar/assetbundle/" + fileName, fileName, 1, (isSuccess, bundle) => {
				if (isSuccess) {
					obj.GetComponent<Image> ().sprite = bundle.LoadAsset<Sprite> (fileName);
					bundle = null;
					AppUtil.ReleaseMemory ();
				}
			});
		} else {
			SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
		}
	}

	public void SetData (GameObject obj ,CharaItem item) {
		if (item.file_name != null) {
			string fileName = item.file_name;
			// int.Parse throws for a version that is not an integer string, so no load starts for
			// such an item.
			int version = int.Parse (item.t_item_avatar.version);
			cachingLoadAssetBundle.LoadAssetBundle ("https://game-server.example/assets/item/avatar/assetbundle/" + fileName, fileName, version, (isSuccess, bundle) => {
				if (isSuccess) {
					obj.GetComponent<Image> ().sprite = bundle.LoadAsset<Sprite> (fileName);
					bundle = null;
					AppUtil.ReleaseMemory ();
				}
			});
		} else {
			SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
		}
	}

	public void SetPartsData (GameObject obj ,string fileName, string typeName) {
		if (fileName != null) {
			cachingLoadAssetBundle.LoadAssetBundle ("https://game-server.example/assets/item/parts/" + typeName + "/" + fileName, fileName, 1, (isSuccess, bundle) => {
				if (isSuccess) {
					obj.GetComponent<Image> ().sprite = bundle.LoadAsset<Sprite> (fileName);
					bundle = null;
					AppUtil.ReleaseMemory ();
				}
			});
		} else {
			SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
		}
	}

	public void SetPartsData (GameObject obj ,CharaItem item) {
		if (item.t_item_avatar.parts_file != null) {
			// Part bundles are grouped under their type name, so the request path is the type name
			// followed by the file name.
			string typeName = item.t_item_avatar.type_name;
			string fileName = item.t_item_avatar.parts_file;
			int version = int.Parse (item.t_item_avatar.version);
			cachingLoadAssetBundle.LoadAssetBundle ("https://game-server.example/assets/item/parts/" + typeName + "/" + fileName, fileName, version, (isSuccess, bundle) => {
				if (isSuccess) {
					obj.GetComponent<Image> ().sprite = bundle.LoadAsset<Sprite> (fileName);
					bundle = null;
					AppUtil.ReleaseMemory ();
				}
			});
		} else {
			SingletonMonoBehaviour<PopupManager>.Instance.ShowNetWorkErrDialog ();
		}
	}
}
