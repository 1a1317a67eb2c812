using UnityEngine;

/// <summary>
/// Tags a mini game enemy with its id, so its damage gauge can find it.
/// </summary>
public class Target2D : MonoBehaviour
{
	public int enemyId;
}
