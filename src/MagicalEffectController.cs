/*
 * Shows the magic effect object during fever and hides it afterward.
 */
using UnityEngine;

public class MagicalEffectController : MonoBehaviour {


	[SerializeField]
	private GameObject MagicalEffect;

	public void FeverStart()
	{
		MagicalEffect.SetActive(true);
	}

	public void FeverEnd()
	{
		MagicalEffect.SetActive(false);
	}
}
