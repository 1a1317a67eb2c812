using UnityEngine;
using Api;

/// <summary>
/// The shop's banner strip: loads the banners from the server and lays out one node per banner.
/// </summary>
public class BannerController : MonoBehaviour
{
	// バナーの親
	public GameObject BannerGrid;

	// バナーのテンプレート (MypageBannerNode)
	public GameObject BannerNode;

	private TBannerAPI tBannerAPI;
	private ResRequest resRequest;

	void Awake()
	{
		tBannerAPI = gameObject.AddComponent<TBannerAPI>();
		resRequest = gameObject.AddComponent<ResRequest>();
	}

	void Start()
	{
		Reload();
	}

	/// <summary>
	/// バナー再取得. The old nodes are removed only when the new list has arrived.
	/// </summary>
	public void Reload()
	{
		tBannerAPI.RequestAll((isSuccess, banners) => {
			if (!isSuccess) {
				return;
			}
			foreach (Transform n in BannerGrid.transform) {
				Destroy(n.gameObject);
			}
			for (int i = 0; i < banners.Length; i++) {
				GameObject go = Instantiate(BannerNode) as GameObject;
				go.transform.SetParent(BannerGrid.transform);
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				go.SetActive(true);
				go.GetComponent<MypageBannerNode>().SetData(i, banners[i], resRequest);
			}
		});
	}
}
