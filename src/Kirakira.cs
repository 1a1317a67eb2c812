using UnityEngine;

/// <summary>
/// Puts a star (キラキラ) where a defeated target stood.
/// </summary>
public class Kirakira : MonoBehaviour
{
	// 星のテンプレート
	public GameObject Star;

	public void SetStar(Transform target)
	{
		GameObject star = Instantiate(Star) as GameObject;
		star.transform.SetParent(transform);
		star.transform.position = target.position;
		star.SetActive(true);
	}
}
