/*
 * Fills this object's Text, once in Start, with the display name of the character chosen on the
 * episode select screen, read from CharaEpisodeSelectSceneController.SelectedCharaId.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Api;
using Renvivia.Enum;

public class CharaNameSelect : MonoBehaviour {



    // Use this for initialization
    void Start ()
    {
        // Needs a Text component on the same GameObject.
        var Chara = this.GetComponent<Text>();
        Debug.Log("キャラID" + CharaEpisodeSelectSceneController.SelectedCharaId);
        
        // Ids "1" to "7" each map to a fixed name; any other id leaves the text as it was set in
        // the scene.
        switch (CharaEpisodeSelectSceneController.SelectedCharaId)
        {
            case "1":
                {
                    Chara.text = "火之宮カイト";
                    break;
                }
            case "2":
                {
                    Chara.text = "水無月サクヤ";
                    break;
                }
            case "3":
                {
                    Chara.text = "風間ミカ";
                    break;
                }
            case "4":
                {
                    Chara.text = "夢幻堂ニキ";
                    break;
                }
            case "5":
                {
                    Chara.text = "才賀アラタ";
                    break;
                }
            case "6":
                {
                    Chara.text = "蔵主リン";
                    break;
                }
            case "7":
                {
                    Chara.text = "陸守ユウ";
                    break;
                }

        }

            




    }
 

	// Update is called once per frame
	void Update ()
    {
	
	}

}
