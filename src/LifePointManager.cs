using UnityEngine;

/// <summary>
/// The game life (ライフ): up to MAX_POINT points, one point back every RECOVERY_SECONDS. The value
/// lives in Me (gameLife); the time left to the next point and the time it was saved live in Me as
/// RestLifeTimer and DateOfExit, so time spent outside the screens and the app counts too.
/// </summary>
public class LifePointManager : MonoBehaviour
{
	// ライフの最大値
	private const int MAX_POINT = 100;

	// 1ポイント回復するまでの秒数
	private const float RECOVERY_SECONDS = 180f;

	public int point;

	// 次の回復までの残り秒数
	private float restTimer;

	/// <summary>
	/// Restores the life and adds what recovered since it was last saved.
	/// </summary>
	void Awake()
	{
		Me me = SingletonMonoBehaviour<Me>.Instance;
		point = int.Parse(me.getGameLife());
		restTimer = me.getRestLifeTimer();
		if (restTimer <= 0f) {
			restTimer = RECOVERY_SECONDS;
		}
		double elapsed = (SingletonMonoBehaviour<NtpDate>.Instance.DateTime() - me.getDateOfExit()).TotalSeconds;
		if (elapsed > 0) {
			Recover((float)elapsed);
		}
	}

	void Update()
	{
		Recover(Time.deltaTime);
	}

	void OnDestroy()
	{
		Save();
	}

	/// <summary>
	/// 次の回復までの残り時間 as "m:ss", e.g. "2:05"; "0:00" when the life is full.
	/// </summary>
	public string GetRestRecoveryTimeLabel()
	{
		if (point >= MAX_POINT) {
			return "0:00";
		}
		int seconds = (int)System.Math.Ceiling(restTimer);
		return (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}

	private void Recover(float seconds)
	{
		if (point >= MAX_POINT) {
			restTimer = RECOVERY_SECONDS;
			return;
		}
		restTimer -= seconds;
		int before = point;
		while (restTimer <= 0f && point < MAX_POINT) {
			point++;
			restTimer += RECOVERY_SECONDS;
		}
		if (point >= MAX_POINT) {
			restTimer = RECOVERY_SECONDS;
		}
		if (point != before) {
			SingletonMonoBehaviour<Me>.Instance.setGameLife(point.ToString());
		}
	}

	private void Save()
	{
		Me me = SingletonMonoBehaviour<Me>.Instance;
		me.setGameLife(point.ToString());
		me.SetRestLifeTimer(restTimer);
		me.setDateOfExit();
	}
}
