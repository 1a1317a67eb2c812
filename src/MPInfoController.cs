/*
 * Reveals the fever button when MP is full.
 */
using UnityEngine;

public class MPInfoController : MonoBehaviour {

	[SerializeField]
	private GameObject FeverButton;

	public void ActiveFeverButton()
	{
		FeverButton.SetActive(true);
	}
}
