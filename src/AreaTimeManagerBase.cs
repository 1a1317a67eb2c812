using UnityEngine;

/// <summary>
/// A group-talk room's life: a room can be talked in while it holds a point (at most MAX_POINT);
/// a talk spends it and the room cools down for RECOVERY_SECONDS before it is open again. Kept in
/// Me per room: groupTalkLifeArea (the point, as the room list reads it), RestLifeTimerArea and
/// DateOfExitArea, so the cooldown runs on outside the screen. AreaTimeManager, 02 and 03 are
/// rooms 1, 2 and 3.
/// </summary>
public abstract class AreaTimeManagerBase : MonoBehaviour
{
	// ルームのライフの最大値
	private const int MAX_POINT = 1;

	// 1ポイント回復するまでの秒数
	private const float RECOVERY_SECONDS = 3600f;

	public int point;

	// 次の回復までの残り秒数
	private float restTimer;

	// talk_room_master_id
	protected abstract string AreaId { get; }

	protected void Awake()
	{
		Me me = SingletonMonoBehaviour<Me>.Instance;
		point = int.Parse(me.getGroupTalkLifeArea(AreaId));
		restTimer = me.getRestLifeTimer(AreaId);
		double elapsed = (SingletonMonoBehaviour<NtpDate>.Instance.DateTime() - me.getDateOfExitArea(AreaId)).TotalSeconds;
		if (elapsed > 0) {
			Recover((float)elapsed);
		}
	}

	protected void Update()
	{
		Recover(Time.deltaTime);
	}

	protected void OnDestroy()
	{
		Save();
	}

	/// <summary>
	/// Spends points; the cooldown starts when the room was full.
	/// </summary>
	public void UsePoint(int usePoint)
	{
		if (point >= MAX_POINT) {
			restTimer = RECOVERY_SECONDS;
		}
		point -= usePoint;
		if (point < 0) {
			point = 0;
		}
		Save();
	}

	/// <summary>
	/// 次の回復までの残り時間 as "h:mm:ss", e.g. "0:59:30"; "0:00:00" when the room is open.
	/// </summary>
	public string GetRestRecoveryTimeLabel()
	{
		if (point >= MAX_POINT) {
			return "0:00:00";
		}
		int seconds = (int)System.Math.Ceiling(restTimer);
		return (seconds / 3600) + ":" + (seconds / 60 % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
	}

	/// <summary>
	/// Ends the waiting time (the skip drink): a cooling room is open again.
	/// </summary>
	public void EndWaiting()
	{
		Recover(restTimer);
		Save();
	}

	private void Recover(float seconds)
	{
		if (point >= MAX_POINT) {
			return;
		}
		restTimer -= seconds;
		int before = point;
		while (restTimer <= 0f && point < MAX_POINT) {
			point++;
			restTimer += RECOVERY_SECONDS;
		}
		if (point != before) {
			SingletonMonoBehaviour<Me>.Instance.setGroupTalkLifeArea(AreaId, point.ToString());
		}
	}

	private void Save()
	{
		Me me = SingletonMonoBehaviour<Me>.Instance;
		me.setGroupTalkLifeArea(AreaId, point.ToString());
		me.SetRestLifeTimerArea(AreaId, restTimer);
		me.setDateOfExitArea(AreaId);
	}
}
