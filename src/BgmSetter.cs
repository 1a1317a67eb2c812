/*
 * Picks the background music whenever its object is enabled, based on which public flag is ticked
 * in the inspector. The shared AudioSource comes from the BgmPlayer singleton. If no clip is
 * loaded, or the loaded clip's name differs from the flagged track name, that name is handed to
 * BgmPlayer.SetBGMOnSameScene. If the name matches but the source is silent, the source is just
 * restarted. Flags are tested in a fixed order and only the first true one counts.
 */
using UnityEngine;
public class BgmSetter : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
        Debug.Log("BgmSetter :: OnEnable");
        // A BgmPlayer instance with an AudioSource on it is required. The lookup runs on every
        // enable, so re-enabling the object applies the choice again.
        AudioSource _AudioSource = SingletonMonoBehaviour<BgmPlayer>.Instance.GetComponent<AudioSource>();

        //要求されているBGMと現在のBGMが異なる場合は、流れているBGMを止めて、
        //新たに求められているBGMを流してやる。
        if(main){
            // The null check comes first because reading clip.name on a missing clip would throw.
            // Example: with main set and a clip named game_main loaded, the second branch fires
            // and asks for main; with a clip named main that has stopped, only Play is called, so
            // the track restarts rather than being requested again.
            if(_AudioSource.clip == null){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("main");
            }else if(!(_AudioSource.clip).name.Equals("main")){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("main");
            }else
            if(!_AudioSource.isPlaying){
				_AudioSource.Play();
            }
        }else if(main_arrange){
			if(_AudioSource.clip == null){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("main_arrange");
            }else if(!(_AudioSource.clip).name.Equals("main_arrange")){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("main_arrange");
            }else
            if(!_AudioSource.isPlaying){
				_AudioSource.Play();
            }
        }else if(talk_main){
			if(_AudioSource.clip == null){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("talk_main");
            }else if(!(_AudioSource.clip).name.Equals("talk_main")){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("talk_main");
            }else
            if(!_AudioSource.isPlaying){
				_AudioSource.Play();
            }
        }else if(game_fever){
			if(_AudioSource.clip == null){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("game_fever");
            }else if(!(_AudioSource.clip).name.Equals("game_fever")){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("game_fever");
            }else
            if(!_AudioSource.isPlaying){
				_AudioSource.Play();
            }
        }else if(game_main){
			if(_AudioSource.clip == null){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("game_main");
            }else if(!(_AudioSource.clip).name.Equals("game_main")){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("game_main");
            }else
            if(!_AudioSource.isPlaying){
				_AudioSource.Play();
            }
        }else if(game_select){
			if(_AudioSource.clip == null){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("game_select");
            }else if(!(_AudioSource.clip).name.Equals("game_select")){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("game_select");
            }else
            if(!_AudioSource.isPlaying){
				_AudioSource.Play();
            }
        }else if(gacha_main){
			if(_AudioSource.clip == null){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("gacha_main");
            }else if(!(_AudioSource.clip).name.Equals("gacha_main")){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("gacha_main");
            }else
            if(!_AudioSource.isPlaying){
				_AudioSource.Play();
            }
        }else if(gacha_select){
			if(_AudioSource.clip == null){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("gacha_select");
            }else if(!(_AudioSource.clip).name.Equals("gacha_select")){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("gacha_select");
            }else
            if(!_AudioSource.isPlaying){
				_AudioSource.Play();
            }
        }else if(closet){
			if(_AudioSource.clip == null){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("closet");
            }else if(!(_AudioSource.clip).name.Equals("closet")){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("closet");
            }else
            if(!_AudioSource.isPlaying){
				_AudioSource.Play();
            }
        }else if(gacha){
			if(_AudioSource.clip == null){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("gacha");
            }else if(!(_AudioSource.clip).name.Equals("gacha")){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("gacha");
            }else
            if(!_AudioSource.isPlaying){
				_AudioSource.Play();
            }
        }else if(gacha_anime){
			if(_AudioSource.clip == null){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("gacha_anime");
            }else if(!(_AudioSource.clip).name.Equals("gacha_anime")){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("gacha_anime");
            }else
            if(!_AudioSource.isPlaying){
				_AudioSource.Play();
            }
        }else if(msg){
			if(_AudioSource.clip == null){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("msg");
            }else if(!(_AudioSource.clip).name.Equals("msg")){
                SingletonMonoBehaviour<BgmPlayer>.Instance.SetBGMOnSameScene("msg");
            }else
            if(!_AudioSource.isPlaying){
				_AudioSource.Play();
            }
        }else{
			if(_AudioSource.clip != null){
				if((_AudioSource.clip).name.Equals("main")){
					if(!_AudioSource.isPlaying){
						_AudioSource.Play();
					}
				}
			}
		}
	}

    /// <summary>
    /// Inspector flags naming the wanted track; each flag's name is also the exact string passed on
    /// and compared with the loaded clip's name, so the clip asset must carry that same name to
    /// count as a match.
    /// </summary>
    public bool main;
    public bool main_arrange;
    public bool gacha;
    public bool gacha_anime;
    public bool msg;
    public bool closet;
    public bool gacha_select;
    public bool gacha_main;
    public bool game_select;
    public bool game_main;
    public bool game_fever;
    public bool talk_main;
}
