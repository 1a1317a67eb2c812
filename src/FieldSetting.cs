/*
 * Publishes the playable field bounds, derived in Start from this object's sprite size and
 * centered on the world origin; before Start they default to ±5 on each axis.
 */
using UnityEngine;

public class FieldSetting : SingletonMonoBehaviour<FieldSetting> {

	public const string NAME = "Field";

	[SerializeField]
	RectTransform Footer;

	private float _minX = -5.0f;
	public float MinX
	{
		get
		{
			return _minX;
		}
	}
	private float _maxX = 5.0f;
	public float MaxX
	{
		get
		{
			return _maxX;
		}
	}
	private float _minY = -5.0f;
	public float MinY
	{
		get
		{
			return _minY;
		}
	}
	private float _maxY = 5.0f;
	public float MaxY
	{
		get
		{
			return _maxY;
		}
	}


	// Use this for initialization
	void Start () {
		SetStageRect();
	}

	private void SetStageRect()
	{
		float width;
		width = GetComponent<SpriteRenderer>().bounds.size.x;

		float height = GetComponent<SpriteRenderer>().bounds.size.y;
		Debug.Log("stage height:" + height);

		// A 12 by 8 sprite gives x from -6 to 6 and y from -4 to 4.
		_minX = -(width / 2.0f);
		_maxX = (width / 2.0f);

		_minY = -(height / 2.0f);
		_maxY = (height / 2.0f);		
	}
}
