using UnityEngine;
using System;

/// <summary>
/// On press release, raises OnSwipe when the movement was fast and long enough, choosing a
/// direction from its angle to the screen axes.
/// </summary>
public class SwipeGesture : MonoBehaviour
{
	public delegate void Swipe(string swipeDirection, Vector3 swipeRotation, Vector3 playerRotateDirection);
	public static event Swipe OnSwipe;

	private Vector2 startPos;
	private Vector2 endPos;
	private float startTime;
	private float endTime;

	/// <summary>
	/// Screen pixels per second, e.g. 100 pixels in 0.1 s gives 1000, which passes.
	/// </summary>
	private float minVelocity = 500.0f;
	private float minSwipeDistance = 20.0f;
	private Vector2 mXAxis = new Vector2(1,0);
	private Vector2 mYAxis = new Vector2(0,1);
	/// <summary>
	/// Degrees either side of an axis; a swipe exactly on a diagonal matches no direction and
	/// raises nothing.
	/// </summary>
	private float angleRange = 45;
	
	void Update()
	{
        // ignore if there's no subscribers
        if (OnSwipe == null)
            return;

		// swipe start
        if (Input.GetMouseButtonDown(0))
        {
            startPos = Input.mousePosition;
			startTime = Time.time;
        }
		// swipe end
        else if (Input.GetMouseButtonUp(0))
        {
			endPos = Input.mousePosition;
			// If press and release fall in one frame, dTime is zero and any movement gives
			// infinite velocity, so only the distance check applies.
			float dTime = Time.time - startTime;
			Vector2 swipeVector = endPos - startPos;
			float velocity = swipeVector.magnitude/dTime;	// divide by time to normalize velocity

			// check for swipe
            CheckForSwipe(velocity, swipeVector);
        }
    }

    /// <summary>
    /// Acos yields 0 to 180 degrees, so right is under 45 and left over 135.
    /// </summary>
    void CheckForSwipe(float velocity, Vector2 swipeVector)
    {
        // swipe has min velocity
		// swipe has distance		
		if(velocity > minVelocity && swipeVector.magnitude > minSwipeDistance)
        {
			// normalize the 2d vector
			swipeVector.Normalize();

			// take dot product with x axis
			float angle = Vector2.Dot(swipeVector,mXAxis);

			// calculate the angle in degrees
			angle = Mathf.Acos(angle) * Mathf.Rad2Deg;

			// check the right angle range
			if( angle < angleRange )
			{
				// right swipe
				OnSwipe("right", new Vector3(0, 0, -90),  new Vector3(0, 0, -90));
			}

			// check left angle range
			else if( 180 - angle < angleRange )
			{
				// left swipe
				OnSwipe("left", new Vector3(0, 0, 90), new Vector3(0, 0, 90));
			}
			else
			{
				// take dot product with y axis
				angle = Vector2.Dot(swipeVector,mYAxis);

				// calculate the angle in degrees
				angle = Mathf.Acos(angle) * Mathf.Rad2Deg;

				// check the up angle range
				if( angle < angleRange )
				{
					// up swipe
					OnSwipe("up", new Vector3(90, 0, 0), new Vector3(0, 0, 0));
				}
				// check the down angle range
				else if( 180 - angle < angleRange )
				{
					// down swipe
					OnSwipe("down", new Vector3(-90, 0, 0), new Vector3(0, 0, 180));
 				}
			}
        }
    }
}
