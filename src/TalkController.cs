using UnityEngine;

/// <summary>
/// Switches the talk scene's lists: the group list, the story talk list and the event list.
/// </summary>
public class TalkController : SingletonMonoBehaviour<TalkController> {

	/// <summary>
	/// Set when the free talk is opened from the event map, so closing it goes back there.
	/// </summary>
	public static bool FromEventMapToFreeTalk = false;

	/// <summary>
	/// Set when the talk scene is opened from a push notification.
	/// </summary>
	public static bool fromPush = false;

	public GameObject GroupList;
	public GameObject StoryTalkList;
	public GameObject EventList;

	/// <summary>
	/// A talk opened from the push popup (GaoTalkPushWrap.startTalk) is shown once the room data is in, as the cut-in talk is.
	/// </summary>
	void Update() {
		if (fromPush && GroupTalkSceneController.Instance.GroupTalkOrginal != null) {
			fromPush = false;
			GroupTalkSceneController.Instance.TappedTalk();
		}
	}

	public void ShowStoryTalkList() {
		StoryTalkList.SetActive(true);
	}

	public void ShowEventList() {
		EventList.SetActive(true);
	}

	public void HideGroupList() {
		GroupList.SetActive(false);
	}
}
