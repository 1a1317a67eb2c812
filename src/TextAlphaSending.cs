using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reveals the Text beside it one character at a time, each fading in after the one before;
/// TextSending restarts it for each new string and redraws until it ends.
/// </summary>
public class TextAlphaSending : MonoBehaviour
{
	// 次の文字が出始めるまでの秒数
	public float interval = 0.05f;

	// 1文字がフェードインし終わるまでの秒数
	public float fadeTime = 0.2f;

	private float elapsed;

	public void Initialize()
	{
		elapsed = 0f;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
	}

	/// <summary>
	/// True once the last character has fully faded in: it starts (length - 1) intervals after the
	/// first and takes fadeTime.
	/// </summary>
	public bool IsEnd()
	{
		int length = GetComponent<Text>().text.Length;
		if (length == 0) {
			return true;
		}
		return elapsed >= (length - 1) * interval + fadeTime;
	}
}
