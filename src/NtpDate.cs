using UnityEngine;
using System.Globalization;

/// <summary>
/// The server's clock: the time of the last access the server reported, advanced by the time the
/// game has run since it was set. Kept across scene loads.
/// </summary>
public class NtpDate : SingletonMonoBehaviour<NtpDate> {

	private System.DateTime ServerDate = System.DateTime.Now;
	private float SetTime = 0f;

	protected override void Awake() {
		base.Awake();
		if (Instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		SetTime = Time.time;
	}

	/// <summary>
	/// lastAccess is the server's time text (e.g. "2017-04-01 12:34:56"). Text that is empty or
	/// not a date keeps the device clock as the base.
	/// </summary>
	public void Set(string lastAccess) {
		System.DateTime date;
		if (System.DateTime.TryParse(lastAccess, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) {
			ServerDate = date;
		} else {
			ServerDate = System.DateTime.Now;
		}
		SetTime = Time.time;
	}

	public System.DateTime DateTime() {
		return ServerDate.AddSeconds(Time.time - SetTime);
	}
}
