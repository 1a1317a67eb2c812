/*
 * Represents one row of the exchange list. Init fills the image, title and description from an
 * Exchanges entry, keeps the values the buttons need, and shows exactly one of three state
 * objects. ClickExchange and ClickDetail pass those stored values to the ExchangeSceneController
 * on the root object named Controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeContentController : MonoBehaviour
{

    public Image itemimage;
    public Text title;
    public Text detail;
    public Text deatline;
    public GameObject enable;
    public GameObject disable;
    public GameObject finishble;

    string itemid;
    Sprite itemimg;
    string itemtext;
    string itemrate;
    string itemfilename;
    string itemskill;
    string itemrare;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Init(Sprite image, Exchanges exchange, string currentpoint)
    {
        itemimage.sprite = image;
        title.text = exchange.title;
        detail.text = exchange.description;
        itemid = exchange.item_id;
        itemimg = image;
        itemtext = exchange.title;
        itemrate = exchange.point;
        itemfilename = exchange.file_name;
        itemskill = exchange.skill;
        itemrare = exchange.rare;
        // has_get is compared with the literal "true". An owned item shows finishble and returns
        // before the point check.
        if (exchange.has_get.Equals("true"))
        {
            Debug.Log("既に交換してるよ");
            enable.SetActive(false);
            disable.SetActive(false);
            finishble.SetActive(true);
            return;
        }
        // Both strings are parsed as ints, so a non-numeric value throws. Equal counts pass, so
        // 100 points against a cost of 100 enables the exchange.
        if (int.Parse(currentpoint) >= int.Parse(exchange.point))
        {
            Debug.Log("交換できるよ");
            enable.SetActive(true);
            disable.SetActive(false);
            finishble.SetActive(false);
        }
        else
        {
            Debug.Log("交換できないよ");
            disable.SetActive(true);
            enable.SetActive(false);
            finishble.SetActive(false);
        }
    }

    public void ClickExchange()
    {
        // A leading slash makes Find match only a root-level object named Controller.
        GameObject.Find("/Controller").GetComponent<ExchangeSceneController>().SendExchangeInfo(itemid,itemimg,itemtext,itemrate);
    }

    public void ClickDetail()
    {
        GameObject.Find("/Controller").GetComponent<ExchangeSceneController>().SendItemDetail(itemfilename, itemskill, itemtext,itemrare);
    }
}
