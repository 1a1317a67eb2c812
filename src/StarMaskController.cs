using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 星型で画面が少しづつ切り替わってくアニメーション。
/// </summary>
public class StarMaskController : MonoBehaviour
{
	/// <summary>
	/// True from the start of each half of the transition until its end event.
	/// </summary>
	public bool IsPlaying { get; set;} //アニメーション制御用
	
	[SerializeField] private SceneLoader SceneLoader;

	/// <summary>
	/// アニメーション開始
	/// アニメータから呼び出す。
	/// </summary>
	public void StartAnimationUp() {
		// Clears both bools first so a repeated transition does not skip states left set by the
		// last run.
		InitAnimationTrigger();
		IsPlaying = true;
		GetComponent<Animator>().SetBool("CanLoad", true);
	}
	
	/// <summary>
	/// アニメーション終了
	/// アニメータから呼び出す。
	/// </summary>
	public void EndAnimationUp() {
		IsPlaying = false;
	}
	
	/// <summary>
	/// アニメーション開始
	/// アニメータから呼び出す。
	/// </summary>
	public void StartAnimationDown() {
		IsPlaying = true;
		GetComponent<Animator>().SetBool("IsLoaded", true);
	}
	
	/// <summary>
	/// アニメーション終了
	/// アニメータから呼び出す。
	/// </summary>
	public void EndAnimationDown() {
		// Runs last: the loader is told the transition is finished, then the mask hides itself
		// until it is shown again.
		IsPlaying = false;
		SceneLoader.LoadStarRotateComplete();
		base.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// アニメーションの初期化
	/// </summary>
	private void InitAnimationTrigger() {
		GetComponent<Animator>().SetBool("CanLoad", false);
		GetComponent<Animator>().SetBool("IsLoaded", false);
	}
}
