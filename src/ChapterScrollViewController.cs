/*
 * Rebuilds the chapter list under this transform: the existing rows are destroyed, then one copy
 * of the ChapterView prefab is made for each chapter of the given Map and filled in through
 * ChapterInit.
 */
using UnityEngine;

public class ChapterScrollViewController : MonoBehaviour
{

    [SerializeField] GameObject ChapterView;


    public void SetChapterView(Map list)
    {

        foreach (Transform n in this.transform)
        {
            // Destroy takes effect at the end of the frame, so the old rows sit beside the new
            // ones until then.
            GameObject.Destroy(n.gameObject);
        }

        for (int i = 0; i < list.chapter.Length; i++)
        {
            Debug.Log("チャプタービュー設置");
            GameObject go = Instantiate(this.ChapterView);
            go.transform.SetParent(this.transform);
            // SetParent keeps the world position, which can change the local scale, so the scale
            // is reset to 1.
            go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            go.GetComponent<RectTransform>().localPosition = new Vector3(go.GetComponent<RectTransform>().localRotation.x, go.GetComponent<RectTransform>().localRotation.y, 0f);

            //タイルの見た目や、パラメータ情報を取得する      

            go.GetComponent<ChapterScrollContetController>().ChapterInit(list.chapter[i]);

        }
    }
}
