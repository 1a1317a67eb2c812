/*
 * Briefly shows a score as digit sprites under Grid, then clears them, and destroys itself once it
 * moves below a set height.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EnemyMpt : MonoBehaviour {

    public Sprite[] Numbers;
    public GameObject Node, Grid;
    int score;

    public void SetScore(int score_)
    {
        score = score_;

        StartCoroutine("Wait");
    }

    public IEnumerator Wait()
    {

        yield return new WaitForSeconds(0.5f);
        //get score
        for (var i = 0; i < score.ToString().Length; i++)
        {
            GameObject NodeObject = Instantiate(Node) as GameObject;
            NodeObject.transform.parent = Grid.transform;
            NodeObject.transform.localScale = Vector3.one;
            // Each character of the score picks a sprite from Numbers by its digit value, so 305
            // uses Numbers[3], Numbers[0] and Numbers[5].
            NodeObject.GetComponent<Image>().sprite = Numbers[int.Parse(score.ToString().Substring(i, 1))];
        }

        yield return new WaitForSeconds(0.5f);

        // Removes every child of Grid half a second later, including any children not made here.
        foreach (Transform n in Grid.transform)
        {
            Destroy(n.gameObject);
        }

    }

        // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (gameObject.transform.localPosition.y < -860f)
        {
            Destroy(gameObject);
        }

    }
}
