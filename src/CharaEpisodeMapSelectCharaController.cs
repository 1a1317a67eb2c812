/*
 * Stores this object's serialized CharaId as a string and loads the episode select scene.
 */
using UnityEngine;

public class CharaEpisodeMapSelectCharaController : MonoBehaviour {

	[SerializeField]
	int CharaId;

	public void OnClickLoadCharaStorySelect() {
		CharaEpisodeSelectSceneController.SelectedCharaId = CharaId.ToString();
		SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime( "CharaEpisodeSelect" );
	}
}
