/*
 * Shows a damage gauge that follows an enemy on screen: SetHitCount finds the enemy by id and sets
 * the fill ratios, Update then steps the fill down and keeps the gauge above the enemy, and
 * FadeOut removes the gauge one frame after StartAnime.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DamegeGuage : MonoBehaviour {

    public GameObject GameStage;

    public int enemyId;

    public Image Guage;

    private bool isSet;

    private GameObject enemy;

    float alfa = 0.5f;
    float speed = 0.1f;
    float before = 1;
    float after = 1;

    string enemy_kind;

    //==================================
    // Animation
    //==================================
    public void StartAnime()
    {
        StartCoroutine("FadeOut");
    }

    //==================================
    // Animation
    //==================================
    public void SetHitCount(int score, int enemy_life, int damege, int enemyId_,string enemy_kind_)
    {
        Debug.Log("DamegeGuage enemy_kind_ :: " + enemy_kind_);

        enemyId = enemyId_;

        enemy_kind = enemy_kind_;


        // Takes the first Enemy-tagged object whose Target2D id matches; if none matches, enemy
        // keeps its previous value.
        GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject _e in enemys)
        {
            if (_e.GetComponent<Target2D>().enemyId == enemyId)
            {
                enemy = _e;
                break;
            }
        }


        isSet = true;
        // With score 50, damege 30 and enemy_life 100, before is 0.8 and after is 0.5, so before
        // is the fill from before this hit.
        before = (float) (score + damege) / enemy_life;
        after = (float) score / enemy_life;
        Guage.fillAmount = (float)score / enemy_life;

    }

    void Update()
    {
        if(isSet)
        {
            // Drops by 0.2 each frame, and the gauge is only written while before is still at or
            // above after.
            before -= 0.2f;
            if (before >= after) {
                Guage.fillAmount = before;
            }

            if (enemy != null)
            {
                if (enemy_kind.Equals("3")) {
                    gameObject.transform.position = new Vector3(enemy.transform.position.x + 1.47f, enemy.transform.position.y + 2.5f, enemy.transform.position.z);
                } else {
                    gameObject.transform.position = new Vector3(enemy.transform.position.x, enemy.transform.position.y + 0.6f, enemy.transform.position.z);
                }
            }
        }

    }

    //==================================
    // FadeOut
    //==================================
    public IEnumerator FadeOut()
    {

        Debug.Log("DAMEGE FADEOUT");

        yield return null;
        if (gameObject != null)
        {
            Destroy(gameObject);
        }

 
    }



    // Use this for initialization
    void Start () {
	
	}

}
