/*
 * Holds a character's MP cap and the attacking flag ChibiCharaController sets.
 */
using UnityEngine;

public class ChibiCharaStatus : MonoBehaviour {

	public int MaxMp = 100;
    public bool IsAttacking { get; set; }
}
