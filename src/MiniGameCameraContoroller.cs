/*
 * Makes the camera follow a target while keeping its view inside the field bounds. Start measures
 * the view rectangle in world space; Update clamps the camera center so the view's edges stay
 * within FieldSetting's limits, and the gizmos draw that rectangle.
 */
using UnityEngine;

public class MiniGameCameraContoroller : MonoBehaviour {

	[SerializeField]
	private GameObject Target;

	[SerializeField]
	private FieldSetting Field;

	private Rect CameraRect;
	
	// Use this for initialization
	void Start () {
		SetCameraRect();
	}

	private void SetCameraRect()
	{

		Vector2 minSize = (Vector2)Camera.main.ViewportToWorldPoint(new Vector2(0, 0));
		Vector2 maxSize = (Vector2)Camera.main.ViewportToWorldPoint(new Vector2(1, 1));

		CameraRect.xMin = minSize.x;
		CameraRect.xMax = maxSize.x;
		CameraRect.yMin = minSize.y;
		CameraRect.yMax = maxSize.y;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 targetPosition = Target.transform.position;

		// The offsets are view edges measured from the camera's Start position, so they equal half
		// extents only if it started at the origin; field x of -5 to 5 with a view half-width of 3
		// lets the center range from -2 to 2.
		float x = Mathf.Clamp(
			targetPosition.x,
			Field.MinX - CameraRect.xMin,
			Field.MaxX - CameraRect.xMax
		);

		float y = Mathf.Clamp(
			targetPosition.y,
			Field.MinY - CameraRect.yMin,
			Field.MaxY - CameraRect.yMax
		);

		transform.position = new Vector3(
			x,
			y,
			transform.position.z
		);
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		
		Gizmos.DrawLine(
			new Vector3(CameraRect.xMin, CameraRect.yMax),
			new Vector3(CameraRect.xMax, CameraRect.yMax)
		);

		Gizmos.DrawLine(
			new Vector3(CameraRect.xMax, CameraRect.yMax),
			new Vector3(CameraRect.xMax, CameraRect.yMin)
		);

		Gizmos.DrawLine(
			new Vector3(CameraRect.xMin, CameraRect.yMax),
			new Vector3(CameraRect.xMin, CameraRect.yMin)
		);

		Gizmos.DrawLine(
			new Vector3(CameraRect.xMin, CameraRect.yMin),
			new Vector3(CameraRect.xMax, CameraRect.yMin)
		);
	}
}
