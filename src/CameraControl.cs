using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraControl : MonoBehaviour 
{
	public Transform target;

	private float x = 0.0f;
	private float y = 0.0f;
	private float minDistance = 0.8f;
	private float maxDistance = 2.0f;
	private float currentDistance = 1.5f;
	
	private float xSpeed = 50f;
	private float ySpeed = 0.5f;
	private float scrollSpeed = 0.5f;
	private float minHeight = -0.4f;
	private float maxHeight = 0.4f;

	private bool animationFinished = false;
	private Vector3 pointB = new Vector3(-8.6f, 1.7f, 3.9f);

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

			// C# % keeps the sign of x, so remainder runs from -360 to 360 and negative headings
			// need their own angle pair.
			if (currentLevelId == 2)
			{
				//In training level
				float remainder = x % 360;
				if(remainder > 0)
					minDistance = CalculateMinDistance(235, 155, remainder);
				else
					minDistance = CalculateMinDistance(-125, -195, remainder);
			}
			else if (currentLevelId == 1)
				minDistance = 1;
			else if (currentLevelId == 3)
			{
				//In universal genie level
				minDistance = 0.3f;
				maxDistance = 4;
				minHeight = -1.2f;
				maxHeight = 1.2f;
			}
			
			//Set Min/Max Zoom distance
			currentDistance = Mathf.Clamp (currentDistance, minDistance, maxDistance);
			
			//Set Min/Max Y height
			y = Mathf.Clamp (y, minHeight, maxHeight);

			Quaternion rotation = Quaternion.Euler (0f, x, 0f);
			
			//Top view of the level
			if (currentLevelId == 3)
				rotation = Quaternion.Euler(15f, x, 0f);

			// With x = 90, y = 0 and distance 1.5, the offset (0, 0, -1.5) becomes (-1.5, 0, 0),
			// which puts the camera 1.5 units on the target's -X side.
			Vector3 position = rotation * new Vector3 (0f, y, -currentDistance) + target.position;
			
			transform.rotation = rotation;
			transform.position = position;
		}
	}
	
	public IEnumerator InitiateMove()
	{
		Vector3 pointA = transform.position;

		//Move close for universal genie 
		if(currentLevelId == 3)
			yield return StartCoroutine(MoveObject(transform, pointA, new Vector3(-6.879785f,2.031608f,8.386953f), 3.0f));
		else
			yield return StartCoroutine(MoveObject(transform, pointA, pointB, 3.0f));
		animationFinished = true;
	}

	//Coroutine that moves an object from one point to another
	IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
	{
		// Lerp clamps t at 1, so the overshoot on the last frame lands exactly on endPos. A time
		// of 3 gives a rate of 1/3, about three seconds.
		float i = 0.0f;
		float rate = 1.0f / time;
		while (i < 1.0f) 
		{
			i += Time.deltaTime * rate;
			thisTransform.position = Vector3.Lerp(startPos, endPos, i);
			yield return null;
		}
	}

	/// <summary>
	/// Returns 0.85 by default. It rises 0.02 per degree over the 20 degrees above minAngle up to
	/// 1.25, holds there to maxAngle, then falls 0.04 per degree over the next 10. With 155 and
	/// 235, angles 165 and 240 both give 1.05.
	/// </summary>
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
