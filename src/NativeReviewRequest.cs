/*
 * Exposes a static RequestReview method with an empty body.
 */
using UnityEngine;

public class NativeReviewRequest 
{

	public static void RequestReview()
	{
	}

}
