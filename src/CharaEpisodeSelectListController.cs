/*
 * Updates the episode list header with level text, an experience gauge and the portrait of the
 * character in the given map data. Only the first t_user_chara entry and the first map cell of the
 * first chapter are read.
 */
using UnityEngine;
using UnityEngine.UI;
using Renvivia.Enum;

public class CharaEpisodeSelectListController : MonoBehaviour
{

    public Sprite Kaito;

    public Sprite Sakuya;

    public Sprite Mika;

    public Sprite Niki;

    public Sprite Arata;

    public Sprite Rin;

    public Sprite Yuu;

    public Text LevelText;

    public Text LevelPerText;

    public Image Guage;


    public void ChangeChatactor( CharaMap mapcell )
    {
        LevelText.text = mapcell.t_user_chara[0].level;
        // The gauge shows progress within the current level. With exp 150, a current threshold of
        // 100 and a next of 300, the gauge is 50/200 = 0.25 and shows "25%". The cast truncates,
        // so 0.999 shows "99%".
        var HaveExp = float.Parse(mapcell.t_user_chara[0].exp) - float.Parse(mapcell.t_user_chara[0].current_level_need_exp);
        var AllExp = float.Parse(mapcell.t_user_chara[0].next_level_need_exp) - float.Parse(mapcell.t_user_chara[0].current_level_need_exp);

        Guage.fillAmount = HaveExp / AllExp;

        var per = (int)((HaveExp / AllExp)*100);

        LevelPerText.text = per.ToString() + "%";

        // chara_id "1" to "7" each pick one of the seven sprites; any other id leaves the image
        // unchanged.
        if ( mapcell.chara_chapter[0].chara_map_cell[0].chara_id == "1")
        {
            this.GetComponent<Image>().sprite = Kaito;
        }
        if (mapcell.chara_chapter[0].chara_map_cell[0].chara_id == "2")
        {
            this.GetComponent<Image>().sprite = Sakuya;
        }
        if (mapcell.chara_chapter[0].chara_map_cell[0].chara_id == "3")
        {
            this.GetComponent<Image>().sprite = Mika;
        }
        if (mapcell.chara_chapter[0].chara_map_cell[0].chara_id == "4")
        {
            this.GetComponent<Image>().sprite = Niki;
        }
        if (mapcell.chara_chapter[0].chara_map_cell[0].chara_id == "5")
        {
            this.GetComponent<Image>().sprite = Arata;
        }
        if (mapcell.chara_chapter[0].chara_map_cell[0].chara_id == "6")
        {
            this.GetComponent<Image>().sprite = Rin;
        }
        if (mapcell.chara_chapter[0].chara_map_cell[0].chara_id == "7")
        {
            this.GetComponent<Image>().sprite = Yuu;
        }
    

    }
}
