/*
 * Checks the last-name and first-name inputs, showing an alert and stopping if either is empty or
 * longer than five characters. It then stores both names and opens the name-setting confirmation
 * through PopupManager. The return handler hides this popup and shows Top again.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Api;
using LitJson;

public class NameSettingPopupController : MonoBehaviour {
	private const string PROPATY_GET_LOGIN_BONUS = "1";

	private string FirstName = string.Empty;
	private string LastName = string.Empty;

	public GameObject Top;
	public GameObject InputFieldLastName;
	public GameObject InputFieldFirstName;
	private TUserAPI tUser;

	public void OnTappedConfirm()
	{
		InputField ifName1 = this.InputFieldLastName.GetComponent<InputField>();
		InputField ifName2 = this.InputFieldFirstName.GetComponent<InputField>();

		bool isSuccessConfirm = true;

		/// 未入力チェック
		if(ifName1.text.CompareTo(string.Empty) == 0 || ifName2.text.CompareTo(string.Empty) == 0)
		{
			SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("入力確認。", "未入力の項目があります。", "閉じる", delegate(bool isSuccess) { });
			return;
		}

		/// 文字数チェック
		if(ifName1.text.Length > 5 || ifName2.text.Length > 5)
		{
			SingletonMonoBehaviour<PopupManager>.Instance.ShowAlert("入力確認。", "名前は全角５文字以内でお願いします。。", "閉じる", delegate(bool isSuccess) { });
			return;
		}

		if(isSuccessConfirm){
			this.LastName = ifName1.text;
			this.FirstName = ifName2.text;
			OnTappedDecision ();
		}
	}

	public void OntappedReturn()
	{
		this.gameObject.SetActive(false);
		this.Top.SetActive(true);
	}

	public void OnTappedDecision()
	{
		UnityEngine.Debug.Log("苗字：" + this.LastName);
		UnityEngine.Debug.Log("名前：" + this.FirstName);
		SingletonMonoBehaviour<PopupManager>.Instance.ShowSelectNameSetting(this.LastName, this.FirstName);
	}



}
