/*
 * Stamp picker for group talk. On enable it takes the group's data and, while nothing is selected,
 * rebuilds the grid with one node per stamp. SelectCharaStamp filters that grid by character,
 * SetStamp records the choice, and Send emits it over the talk socket. selectedItemId "0" means no
 * stamp is chosen; nothing here resets it, so a popup reopened after a choice keeps its grid.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StampSelctPopup : MonoBehaviour
{
    public GameObject Grid;
    public GameObject Node;
    public GameObject MyStamp;
    public GameObject MyBaloon;
    public Image Stamp;
    GroupTalk groupTalk;

    public string selectedItemId = "0";

    public void SetStamp(string itemId,Sprite sp)
    {
        selectedItemId = itemId;
        this.Stamp.sprite = sp;
        foreach(Transform spTrans in Grid.transform)
        {
            spTrans.gameObject.GetComponent<GroupTalkStamp>().IsCheck(itemId);
        }
    }

    public void Send()
    {
        if (selectedItemId.Equals("0"))
        {
            SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("確認", "スタンプが選択されてないよ！", "OK", (bool isSuccess) =>
            {
                return;
            });
        }
        else
        {
            var isChecked = false;
            //送信したらNotCheckableの項目をSetActive(false)
            foreach(Transform spTrans in Grid.transform)
            {
                if (spTrans.gameObject.GetComponent<GroupTalkStamp>().item.item_id.Equals(selectedItemId))
                {
                    // A matching node that is already non-interactable, as Send itself leaves it,
                    // makes this send stop at the alert.
                    if (!spTrans.gameObject.GetComponent<UnityEngine.UI.Button>().interactable)
                    {
                        isChecked = true;
                    }
                    // The chosen stamp is locked and unchecked even when the send is then refused.
                    spTrans.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
                    spTrans.gameObject.GetComponent<GroupTalkStamp>().Check.SetActive(false);
                }
            }

            if (isChecked)
            {
                SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("確認", "スタンプが選択されてないよ！", "OK", (bool isSuccess) =>
                {
                    return;
                });

                return;
            }

            // The stamp goes out as a marker, so id 12 becomes "[stamp:12]", the same form
            // StoryTalkController detects.
            SingletonMonoBehaviour<WebSocketTalkManager>.Instance.EmitGroupTalk("[stamp:" + selectedItemId + "]");
            MyStamp.SetActive(true);
            MyBaloon.SetActive(false);
            FindObjectOfType<GroupPopup>().CloseStampSelctPopup();
        }
    }

    void OnEnable()
    {
        groupTalk = FindObjectOfType<GroupTalkSceneController>().GroupData;

        // Rebuilt only while nothing is selected, so reopening after a pick keeps the existing
        // nodes and their states.
        if (selectedItemId.Equals("0"))
        {
            SetScrollView();
        }
    }

    public void SelectCharaStamp(string charaId)
    {
        foreach(Transform spTrans in Grid.transform)
        {
            // "0" shows every stamp; any other id shows only nodes whose item.chara_id matches.
            if (charaId.Equals("0"))
            {
                spTrans.gameObject.SetActive(true);
            }
            else
            {
                if (spTrans.gameObject.GetComponent<GroupTalkStamp>().item.chara_id.Equals(charaId))
                {
                    spTrans.gameObject.SetActive(true);
                }
                else
                {
                    spTrans.gameObject.SetActive(false);
                }
            }
        }
    }

    private void SetScrollView()
    {
        foreach (Transform trans in Grid.transform)
        {
            // Destroy takes effect at the end of the frame, so the old nodes still exist while the
            // new ones are added.
            Destroy(trans.gameObject);
        }

        for (int i = 0; i < groupTalk.stamp.Length; i++)
        {
            var obj = Instantiate(Node);
            obj.transform.SetParent(Grid.transform);
            // SetParent can alter local scale, so it is reset to 1 afterwards.
            obj.transform.localScale = new Vector3(1, 1, 1);

            obj.GetComponent<GroupTalkStamp>().SetData(groupTalk.stamp[i]);
        }
    }

    void Start()
    {
    }

    void Update()
    {
       
    }


}
