/*
 * Each time the stamp is enabled, it appears at full opacity, waits one second, then lowers the
 * CanvasGroup alpha by 0.1 every 0.1 seconds and deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class MyStamp : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    float alfa = 1f;
    float speed = 0.1f;

    public void OnEnable()
    {
        // Resetting alfa here lets the fade restart from full opacity on every enable.
        alfa = 1f;
        gameObject.GetComponent<CanvasGroup>().alpha = 1f;
        StartCoroutine("FadeOut");
    }

    // フェードアウト
    public IEnumerator FadeOut()
    {
        float delay = 1;
        yield return new WaitForSeconds(delay);

        while (true)
        {
            gameObject.GetComponent<CanvasGroup>().alpha = alfa;
            alfa -= 0.1f;
            yield return new WaitForSeconds(speed);
            // The check follows the wait, so the loop ends after roughly ten steps, once the float
            // alfa has dropped to zero or below.
            if (alfa <= 0) break;
        }
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }
    
	// Update is called once per frame
	void Update () {
	
	}
}
