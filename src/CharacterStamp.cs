using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Api;
using UnityEngine.UI;

/// <summary>
/// Shows a downloaded stamp at a position, holds it, then fades it out and hides itself.
/// </summary>
public class CharacterStamp : MonoBehaviour
{
    public Image StampImage;
    ResRequest res;
    int index;
    bool isDownLoad;
    float alfa = 1f;
    float speed = 0.1f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// index_ is passed back to Baloons.FinishTalk once the stamp has been shown for a while.
    /// </summary>
    public void SetData(string message, float x, float y, int index_)
    {

        isDownLoad = false;

        alfa = 1f;
        gameObject.GetComponent<CanvasGroup>().alpha = alfa;

        StampImage.sprite = null;

        index = index_;

        gameObject.SetActive(true);
        gameObject.GetComponent<RectTransform>().localPosition = new Vector3(x, y, 0f);

        // Strips the markup, so "[stamp:xyz]" becomes "xyz" and loads "xyz.png".
        string stamp00 = message.Replace("[stamp:", string.Empty).Replace("]", string.Empty);

        // Reuses one ResRequest so repeated stamps don't add components.
        if (res == null)
        {
            res = gameObject.AddComponent<ResRequest>();
        }

        res.GetStampImage(stamp00 + ".png", (bool isSuccess, Sprite sp) =>
        {
            if (isSuccess)
            {
                StampImage.sprite = sp;
                sp = null;
                isDownLoad = true;
            }
            else
            {
                alfa = 0f;
                gameObject.GetComponent<CanvasGroup>().alpha = alfa;
                isDownLoad = true;
            }
        });
    }

    /// <summary>
    /// Fading starts on every enable, so SetActive(true) in SetData starts it; it waits until the
    /// download has ended.
    /// </summary>
    public void OnEnable()
    {
        StartCoroutine("FadeOut");
    }

    public IEnumerator FadeOut()
    {
        Debug.Log("FadeOut 00");

        // If the download fails, the stamp is made transparent and isDownLoad is still set, so this loop ends.
        while (isDownLoad == false)
        {
            yield return new WaitForSeconds(0.1f);
            Debug.Log("FadeOut 01");
        }
        Debug.Log("FadeOut 02");
        //そのまま表示する
        float delay = 2f;
        yield return new WaitForSeconds(delay);

        FindObjectOfType<Baloons>().FinishTalk(index);

        //徐々に透明にして行く
        while (true)
        {
            gameObject.GetComponent<CanvasGroup>().alpha = alfa;
            alfa -= 0.1f;
            yield return new WaitForSeconds(speed);
            if (alfa <= 0f)
            {
                break;
            }
        }
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }
}
