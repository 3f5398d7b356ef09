using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraControl3 : MonoBehaviour 
{
	public Transform target;

	private float x = 0.0f;
	private float y = 0.0f;
	/// <summary>
	/// These limits never change at run time here: zoom stays in 0.6 to 2.5 and height in -0.4 to
	/// 0.6.
	/// </summary>
	private float minDistance = 0.6f;
	private float maxDistance = 2.5f;
	private float currentDistance = 1.5f;
	
	private float xSpeed = 50f;
	private float ySpeed = 0.5f;
	private float scrollSpeed = 0.5f;
	private float minHeight = -0.4f;
	private float maxHeight = 0.6f;
	
	private bool animationFinished = false;
	private Vector3 pointB = new Vector3(-8.669f, 1.824f, 6.561f);

	private int currentLevelId;

	// Use this for initialization
	void Start ()
	{
		x = gameObject.transform.eulerAngles.y;
		currentLevelId = GlobalControl.globalLevelId;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Input is ignored until InitiateMove has finished the fly-in, so it never fights the
		// Lerp.
		if (animationFinished) 
		{
			//Camera rotation on 'a' or 'd' press
			x -= Input.GetAxis ("Horizontal")* xSpeed * 0.02f * Time.deltaTime * 100;
			
			//Camera higher and lower view and set limitation on Y axes
			y += Input.GetAxis ("Vertical") * ySpeed * 0.02f * Time.deltaTime * 100;
			
			//Zoom IN-OUT on mouse scroll up or down
			currentDistance -= Input.GetAxis ("Mouse ScrollWheel") * scrollSpeed * Time.deltaTime * 50;

			//Set Min/Max Zoom distance
			currentDistance = Mathf.Clamp (currentDistance, minDistance, maxDistance);
			
			//Set Min/Max Y height
			y = Mathf.Clamp (y, minHeight, maxHeight);
			
			Quaternion rotation = Quaternion.Euler (0f, x, 0f);
			// With x = 90, y = 0 and distance 1.5, the offset becomes (-1.5, 0, 0), 1.5 units on
			// the target's -X side.
			Vector3 position = rotation * new Vector3 (0f, y, -currentDistance) + target.position;
			
			transform.rotation = rotation;
			transform.position = position;
		}
	}
	
	public IEnumerator InitiateMove()
	{
		Vector3 pointA = transform.position;
		yield return StartCoroutine(MoveObject(transform, pointA, pointB, 3.0f));
		animationFinished = true;
	}
	
	//Coroutine that moves an object from one point to another
	IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
	{
		float i = 0.0f;
		float rate = 1.0f / time;
		while (i < 1.0f) 
		{
			// Lerp clamps t at 1, so the final overshoot lands exactly on endPos. A time of 3
			// gives a rate of 1/3, about three seconds.
			i += Time.deltaTime * rate;
			thisTransform.position = Vector3.Lerp(startPos, endPos, i);
			yield return null;
		}
	}
	
	float CalculateMinDistance(float maxAngle, float minAngle, float angle)
	{
		if(angle > maxAngle && angle < maxAngle + 10) 
			return 1.25f - (angle - maxAngle) * 0.04f; 
		else if (angle > minAngle && angle < minAngle + 20)
			return (angle - minAngle) * 0.02f + 0.85f; 
		else if (angle > minAngle + 20 && angle < maxAngle)
			return 1.25f;
		return 0.85f;
	}
}
