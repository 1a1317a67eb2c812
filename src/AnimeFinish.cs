/*
 * Clears the attached Animator's IsAttacking or IsDamage bool when the matching public method is
 * called; Start and Update are empty.
 */
using UnityEngine;

public class AnimeFinish : MonoBehaviour {

    public void OnAnimetionFinished()
    {
        gameObject.GetComponent<Animator>().SetBool("IsAttacking", false);
    }

    public void OnAnimetionDamageFinished()
    {
        gameObject.GetComponent<Animator>().SetBool("IsDamage", false);
    }

    void Start () {
		
	}
	
	void Update () {
		
	}
}
