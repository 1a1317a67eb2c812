/*
 * Fills one character row with an icon picked by chara_id, a level label and an experience gauge
 * showing progress from the current level's threshold to the next.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroupTalkCharaList : MonoBehaviour
{

    public Sprite[] charaSprites;
    public Image Icon;
    public Text Lv;
    public Text Lv_Per;
    public Image Guage;

    private TUserChara userChara;

    public void SetData(TUserChara userChara_)
    {
        this.gameObject.SetActive(true);
        userChara = userChara_;
        Guage.fillAmount = 0f;
        // chara_id is used directly as the index, so charaSprites needs an entry at every id used.
        Icon.sprite = charaSprites[int.Parse(userChara.chara_id)];
        Lv.text = "Lv.<color=#FF0A81FF>" + userChara.level + "</color>";
        // Progress is (exp − current) / (next − current); exp 150, current 100 and next 200 give
        // 0.5, a half-full gauge and "50%". The int cast truncates, so 0.999 shows "99%".
        float _guage = float.Parse(userChara.exp) - float.Parse(userChara.current_level_need_exp);
        _guage /= (float.Parse(userChara.next_level_need_exp) - float.Parse(userChara.current_level_need_exp));
        Guage.fillAmount = _guage;
        _guage *= 100;
        Lv_Per.text = ((int)_guage).ToString() + "%";
    }
    void OnEnable()
    {

    }
    void Start ()
    {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
