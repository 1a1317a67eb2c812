/*
 * Drives the beginner-mission button on the my-page screen. Each frame, Update shows the Bague
 * badge with the count from CheckMissionClearCount, or hides the button when
 * AllClearBeginnerMission is true. A tap opens the mission list and claims the pending rewards.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeginnerMButton : MonoBehaviour {
  public GameObject Bague;
  public Text BagueCount;

  // Use this for initialization
  void Start () {
  }

    /// <summary>
    /// Opens the missions and takes each cleared mission's untaken reward, stamping it; the reply's status lowers the badge.
    /// </summary>
    public void Tapped()
    {
        MypageSceneController.Instance.TappedBegginerMission();
        foreach (BeginerMissionNode node in MypageSceneController.Instance.BeginnerMission.GetComponentsInChildren<BeginerMissionNode>(true))
        {
            foreach (TBeginnerMission mission in UserStatusManager.Instance.getBeginnerMission())
            {
                // A node claims only when its ids match, the mission is cleared ("1") and its
                // reward is untaken ("0"). Any other string values skip it.
                if (mission.beginner_mission_id.Equals(node.beginner_mission_id) && mission.has_get_reward.Equals("0") && mission.is_clear.Equals("1"))
                {
                    UserStatusManager.Instance.GetBeginnerMissonReward(mission.beginner_mission_id);
                    node.StartAnime();
                }
            }
        }
    }

    // Update is called once per frame
    void Update () {
	   if(UserStatusManager.Instance.CheckMissionClearCount() > 0)
        {
            Bague.SetActive(true);
            // The label is capped at one digit: 12 cleared missions still shows "9", while 5 shows
            // "5".
            if (UserStatusManager.Instance.CheckMissionClearCount() > 8)
            {
                BagueCount.text = "9";
            }
            else
            {
                BagueCount.text = UserStatusManager.Instance.CheckMissionClearCount().ToString();
            }
        }
        else
        {
            Bague.SetActive(false);
            // Only with no pending count does the button decide whether to hide itself entirely.
            if (UserStatusManager.Instance.AllClearBeginnerMission())
            {
                this.gameObject.SetActive(false);
            }
            else {
                this.gameObject.SetActive(true);
            }
        }
    }
}
