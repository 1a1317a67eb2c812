/*
 * Rebuilds the result grid from the gacha results held by UserStatusManager, one cell per item.
 * Each cell takes its picture from GachaResultController.gachaimages at the same index and
 * receives that index so duplicate animations are staggered.
 */
using UnityEngine;
using UnityEngine.UI;
using Api.V1.Entity;

public class GachaResultGridController : MonoBehaviour {

    private GachaResult results;
    public GameObject SkipButton;

    [SerializeField]
    private GameObject Grid;
    [SerializeField]
    private GameObject Node;

    void Start () {
        SkipButton.SetActive(false);
        SetGachaResultGrid();
    }

    void Update () {

    }

    //グリッドでカードを表示
    public void SetGachaResultGrid() {

        //子のオブジェクトを全削除
        foreach (Transform n in Grid.transform)
        {
            // Destroy takes effect at the end of the frame, so old children still sit under Grid
            // while the new cells are added.
            Destroy(n.gameObject);
        }

        results = SingletonMonoBehaviour<UserStatusManager>.Instance.GetGachaResults();
        items[] itemList = results.t_item;
        for (int i = 0; i < itemList.Length; i++)
        {
            GameObject cell = Instantiate(Node) as GameObject;
            cell.transform.SetParent(Grid.transform);
            cell.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            cell.GetComponent<Image>().sprite = FindObjectOfType<GachaResultController>().gachaimages[i];
                 int index = i;
                cell.GetComponent<GachaItemList>().SetAnime(index,itemList[i]);
        }
        Debug.Log("ガチャセル削除");
    }
}
