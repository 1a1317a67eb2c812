/*
 * Loads the "CharaEpisodeMap" scene through LoadingManager's animated transition when clicked.
 */
using UnityEngine;

public class MapBtnCharaEpisodeController : MonoBehaviour
{
    

    public void OnClickLoadToCharaEpisodeSelect()
    {
        SingletonMonoBehaviour<LoadingManager>.Instance.LoadLevelAnime("CharaEpisodeMap");
    }
}
