/*
 * Fills one character row on a result screen and animates its experience gauge. SetData shows the
 * row, resets the gauge and level-up mark, picks the icon and shows the experience gain, then
 * starts GuageAnime on the same stored userChara record. Gauge positions are fractions of the
 * current level's experience span. A changed level fills the bar to full, shows the level-up mark,
 * then restarts near zero and fills to the new fraction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultCharaList1 : MonoBehaviour
{
    public Sprite[] charaSprites;

    public Image Icon;
    public Text Lv;
    public GameObject LvUp;
    public Text Lv_Per;
    public Score score;
    public GameObject PLUS;
    public Image Guage;
    public GameObject Kira;

    private TUserChara userChara;
    private bool is_levelup;

    public void SetData(TUserChara userChara_)
    {
        gameObject.SetActive(true);
        userChara = userChara_;
        Guage.fillAmount = 0;
        LvUp.SetActive(false);
        // chara_id is 1-based, so "1" selects charaSprites[0].
        Icon.sprite = charaSprites[int.Parse(userChara.chara_id) - 1];
        Lv.text = userChara.level;
        score.SetScore(int.Parse(userChara.exp) - int.Parse(userChara.before_exp));
        // The plus sign and sparkle show for any nonzero gain, negative included, and hide only
        // when exp equals before_exp.
        if (int.Parse(userChara.exp) - int.Parse(userChara.before_exp) == 0)
        {
            PLUS.SetActive(false);
            Kira.SetActive(false);
        }
        else
        {
            PLUS.SetActive(true);
            Kira.SetActive(true);
        }
        // Started by name on this component, so userChara must be set before this call.
        StartCoroutine("GuageAnime");
    }

    void OnEnable()
    {
    }

    public IEnumerator GuageAnime()
    {
        var times = 1; // 変化倍率
        var speed = 0.05f; // アニメ速度

        // Levels are compared as strings; any difference counts as a level-up.
        if (!userChara.level.Equals(userChara.before_level))
        {
            is_levelup = true;
        }

        // Each position is (exp - current_level_need_exp) / (next_level_need_exp -
        // current_level_need_exp); with bounds 100 and 200, a before_exp of 160 gives 0.6.
        float before_guage = float.Parse(userChara.before_exp) - float.Parse(userChara.current_level_need_exp);
        before_guage = before_guage / (float.Parse(userChara.next_level_need_exp) - float.Parse(userChara.current_level_need_exp));

        var guage = float.Parse(userChara.exp) - float.Parse(userChara.current_level_need_exp);
        var finish_guage = (guage) / (float.Parse(userChara.next_level_need_exp) - float.Parse(userChara.current_level_need_exp));

        Debug.Log("before_guage :: " + before_guage);
        Debug.Log("finish_guage :: " + finish_guage);

        if (is_levelup)
        {//レベルアップしてる場合は、100％になるまでゲージを動かす　→　ゲージを最初に戻して最後の値にする
            // The total travel is the rest of the old bar plus the new fraction, moved in tenths:
            // from 0.6 to a new 0.3 the step is 0.7, so each tick adds 0.07.
            float step = (1f - before_guage) + finish_guage;
            step = step / times;

            Debug.Log("LEVEL UP :: " + step);

            while (true)
            {
                Debug.Log("LEVEL UP" + before_guage);

                yield return new WaitForSeconds(speed);

                // Checked after the wait and before adding, so the loop stops on the first value
                // at or above 1; from 0.6 in ticks of 0.07 that takes six ticks.
                if (before_guage >= 1f)
                {
                    LvUp.SetActive(true);
                    break;
                }

                before_guage += step / 10;
                Guage.fillAmount = before_guage;
                Lv_Per.text = (int)(before_guage * 100) + "%";
            }

            // The second pass restarts the bar just above empty and climbs with the same tick size
            // to the new fraction.
            before_guage = 0.01f;

            while (true)
            {
                if (before_guage >= finish_guage)
                {
                    Lv_Per.text = (int)(finish_guage * 100) + "%";
                    Guage.fillAmount = finish_guage;
                    break;
                }

                Guage.fillAmount = before_guage;
                before_guage += step / 10;
                Lv_Per.text = (int)(before_guage * 100) + "%";
                yield return new WaitForSeconds(speed);
            }
        }
        else
        {//レベルアップしてない場合は、計算した値まで動かす
            // Without a level-up the bar moves from the old to the new fraction in ten ticks of
            // 0.05 seconds; an unchanged exp makes both fractions equal and the loop stops at
            // once.
            float step = finish_guage - before_guage;
            step = step / times;

            Debug.Log("NO LEVEL UP :: " + step);

            while (true)
            {
                if (before_guage >= finish_guage)
                {
                    Lv_Per.text = (int)(finish_guage * 100) + "%";
                    Guage.fillAmount = finish_guage;
                    break;
                }

                before_guage += step / 10;
                Guage.fillAmount = before_guage;
                Lv_Per.text = (int)(before_guage * 100) + "%";
                yield return new WaitForSeconds(speed);
            }
        }

        Lv_Per.text = (int)(finish_guage * 100) + "%";
        Guage.fillAmount = finish_guage;
        yield return new WaitForSeconds(0.1f);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
