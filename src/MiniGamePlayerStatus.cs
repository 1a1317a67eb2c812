/*
 * Keeps MP and key gauge values persisted in PlayerPrefs: Awake loads them, defaulting to 0, and
 * every assignment writes and saves at once.
 */
using UnityEngine;

public class MiniGamePlayerStatus : MonoBehaviour {

	private int _mp;
	public int MP
	{
		get
		{
			return _mp;
		}
		set
		{
			_mp = value;
			PlayerPrefs.SetInt("mp", _mp);
			PlayerPrefs.Save();
		}
	}

	private int _keyGage;
	public int KeyGage
	{
		get
		{
			return _keyGage;
		}
		set
		{
			_keyGage = value;
			PlayerPrefs.SetInt("key_gage", _keyGage);
			PlayerPrefs.Save();
		}
	}


	void Awake()
	{
		//SET DATA
		_mp     = PlayerPrefs.GetInt("mp", 0);
		_keyGage = PlayerPrefs.GetInt("key_gage", 0);
	}

	
}
