/*
 * SetStoryView creates one StoryView item under this transform for each cell of a main chapter,
 * and SetKareStoryView does the same for a character chapter. Both first clear old items through
 * RemoveScroll. SetStoryView also remembers the map, the chapter and the last readable cell, which
 * OnEnable scrolls into view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class StoryScrollViewController : MonoBehaviour {
	[SerializeField] private GameObject StoryView;
	[SerializeField] private GameObject ChapterTitle;
	[SerializeField] private GameObject NeedLevel;
	[SerializeField] private GameObject ClearBatch;
	[SerializeField] private GameObject CharactorControll;
	public ScrollController scrollController;//inspectorで設定しています

	/// <summary>
	/// Index of the last readable cell. While it is 0, OnEnable does not read list, which may still
	/// be unset.
	/// </summary>
	private int scroll_position = 0;
	private Map list;
	private int chapter;

	public void SetStoryView(Map list_,int chapter_)
	{
		this.chapter = chapter_;
		this.list = list_;
		this.RemoveScroll();

		this.ChapterTitle.GetComponent<Text>().text = this.list.chapter[chapter].title;

		for (int i = 0; i < this.list.chapter[chapter].map_cell.Length; i++) {

			Debug.Log ("ストーリービュー設置");
			bool lastchapter;
			//最後のストーリーかを判定する
			if(this.list.chapter[chapter].map_cell.Length == i+1){
				lastchapter = true;
			}else{
				lastchapter = false;
			}

			GameObject obj = GameObject.Instantiate(StoryView) as GameObject;
			obj.transform.SetParent(this.transform);
			obj.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			obj.GetComponent<RectTransform>().localPosition = new Vector3(obj.GetComponent<RectTransform>().localRotation.x, obj.GetComponent<RectTransform>().localRotation.y,0.0f);

			obj.GetComponent<StoryScrollContetController>().StoryInit(this.list.chapter[chapter].map_cell[i],i+1,lastchapter);
			// Reset for every cell, so the clear badge ends up shown only when the final cell is
			// read.
			this.ClearBatch.SetActive(false);

			if (this.list.chapter[chapter].map_cell[i].is_read == "1") {
				UnityEngine.Debug.Log("クリアバッチを表示");
				ClearBatch.SetActive (true);
			}

			// Later readable cells overwrite earlier ones, so both values end at the last readable
			// cell.
			if(this.list.chapter[chapter].map_cell[i].can_read == "1") {
				//読むことが可能なストーリのing
				MapSceneController.Instance.nextstoryno = this.list.chapter[chapter].map_cell[i].next_episode_id;
				scroll_position = i;
			}
        }
	}

	void OnEnable() {
		if(scroll_position > 0){
			//囲んでいるセル横の数-単品のセル横の数=分子の数
			//分子の数<4の時ストーリー最終までスクロ-ルした場合
			if(this.list.chapter[chapter].map_cell.Length - scroll_position<4)
			{
				// Keeps at least four cells from the target to the end. Example: 10 cells with
				// position 8 gives 10 - 8 = 2, which is below 4, so the position becomes 6.
				scroll_position = Mathf.Max(0, this.list.chapter[chapter].map_cell.Length - 4);
			}

			StartCoroutine(SetScrollPosition(scroll_position));
		}
	}

	/// <summary>
	/// Waits 0.1 s, then passes index + 1 to SetCenterItem.
	/// </summary>
	private IEnumerator SetScrollPosition(int position) {
		position++;
		yield return new WaitForSeconds(0.1f);
		scrollController.SetCenterItem(position);
	}

	//彼ストーリー用のセット
	public void SetKareStoryView(CharaMap episodes ,string chapter)
	{
		UnityEngine.Debug.Log("彼ストーリーきてる");
		this.RemoveScroll();

		// The chapter string is 1-based: "1" selects chara_chapter[0].
		int chapter_num = int.Parse(chapter);
		chapter_num--;

		//キャラチェンの画面遷移
		CharactorControll.GetComponent<CharaEpisodeSelectListController>().ChangeChatactor(episodes);

		//内部的にchapterの数取らなきゃいけないので
		//chapter_numでループ回します
		for(int i = 0; i < episodes.chara_chapter[chapter_num].chara_map_cell.Length; i++)
		{
			// Overwritten for every cell, so the title ends as the last cell's episode_name.
			ChapterTitle.GetComponent<Text>().text = episodes.chara_chapter[chapter_num].chara_map_cell[i].episode_name;
			int id = i;
			UnityEngine.Debug.Log("彼ストーリービュー設置");
			GameObject obj = GameObject.Instantiate(StoryView) as GameObject;
			obj.transform.SetParent(this.transform);
			obj.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			obj.GetComponent<RectTransform>().localPosition = new Vector3(obj.GetComponent<RectTransform>().localRotation.x, obj.GetComponent<RectTransform>().localRotation.y,0.0f);

			obj.GetComponent<StoryScrollContetController>().KareStoryInit(id+1,episodes.chara_chapter[chapter_num].chara_map_cell[i]);
		}
	}

	//過去のスクロールの要素を消してストーリー再設置
	public void RemoveScroll() {
		// Destroy takes effect at the end of the frame, so old items still exist while the caller
		// adds new ones.
		foreach (Transform child in this.transform) {
			Destroy(child.gameObject);
		}
	}
}
