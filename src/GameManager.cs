using UnityEngine;

/// <summary>
/// Watches the server clock (NtpDate) and, once the date changes while the game runs, asks
/// PopupManager for the date-change dialog, which sends the player back to the title. Kept across
/// scene loads.
/// </summary>
public class GameManager : SingletonMonoBehaviour<GameManager> {

	/// <summary>
	/// Seconds into the new day after which the date-change dialog may be shown.
	/// </summary>
	public float NoticeTime = 0f;

	/// <summary>
	/// Seconds elapsed since the day changed; 0 until it changes.
	/// </summary>
	public float RemainTime = 0f;

	/// <summary>
	/// True when the date change was into a new year.
	/// </summary>
	public bool IsShowNewYearDialog = false;

	private System.DateTime CheckedDate;
	private bool isDateChanged = false;
	private bool isNoticed = false;

	protected override void Awake() {
		base.Awake();
		if (Instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		CheckedDate = SingletonMonoBehaviour<NtpDate>.Instance.DateTime().Date;
	}

	void Update() {
		System.DateTime now = SingletonMonoBehaviour<NtpDate>.Instance.DateTime();

		if (!isDateChanged) {
			// NtpDate.Set can move the clock back to an earlier day; the watch then starts from it.
			if (now.Date < CheckedDate) {
				CheckedDate = now.Date;
			}
			if (now.Date > CheckedDate) {
				isDateChanged = true;
				IsShowNewYearDialog = now.Year > CheckedDate.Year;
			}
		}

		if (isDateChanged && !isNoticed) {
			RemainTime = (float)(now - now.Date).TotalSeconds;
			if (NoticeTime <= RemainTime) {
				// The dialog is asked for once; PopupManager decides whether it shows (tutorial done).
				isNoticed = true;
				if (IsShowNewYearDialog) {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowNewYearDialog();
				} else {
					SingletonMonoBehaviour<PopupManager>.Instance.ShowDateChangeDialog();
				}
			}
		}
	}
}
