/*
 * Keeps the present handed to SetData in a static field, so every node shares it and the last call
 * wins; item kinds "1" and "2" each build a PNG file name from file_name.
 */
using System.Collections;
using Api;
using UnityEngine;
using UnityEngine.UI;

public class GiftListNode : MonoBehaviour
{
    public Image IconImg;
    /// <summary>
    /// Static, so one value is shared by all nodes rather than held per row.
    /// </summary>
    public static TPrezent prezents;

    public void SetData(int index, TPrezent prezents_, ResRequest resR)
    {
        prezents = prezents_;
        // Any item_kind other than "2" or "1" matches neither branch, and only the stored present
        // changes.
        if ((prezents.item_kind.CompareTo("2")) == 0)
        {
            //ここ廃止 
            var imgName = prezents.file_name + ".png";
        }
        else if ((prezents.item_kind.CompareTo("1")) == 0)
        {
            //ここ廃止 
            var imgName = prezents.file_name + ".png";
        }       
    }

    private IEnumerator ShowNode()
    {
        yield return new WaitForSeconds(0.01f);
    }

    private void ErrProgress()
    {
    }
}
