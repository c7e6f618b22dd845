using UnityEngine;

/// <summary>
/// Static tests on world-space bounds; the circle tests use bounds width as diameter and ignore z.
/// </summary>
public class SpriteCollider
{

	/// <summary>
	/// Bounds are axis-aligned, so a rotated sprite covers a larger box than its visible shape.
	/// </summary>
	public static bool IsCollided (SpriteRenderer sr1, SpriteRenderer sr2)
	{

		return sr1.bounds.Intersects(sr2.bounds);
	}

	/// <summary>
	/// Only the centre of sr2 must lie inside sr1, not all of sr2.
	/// </summary>
	public static bool IsContains (SpriteRenderer sr1, SpriteRenderer sr2)
	{
		
		return sr1.bounds.Contains(sr2.bounds.center);
	}

    /// <summary>
    /// Tests/checks if one circle lies fully inside the other circle
    /// </summary>
    /// <param name="spriteRenderer1">First circle to test</param>
    /// <param name="spriteRenderer2">Second circle to test</param>
    /// <returns>Returns 'True' or 'False'</returns>
    public static bool IsCircleOverlappedFully(SpriteRenderer spriteRenderer1, SpriteRenderer spriteRenderer2)
    {
        // Get the difference of the radii of the circles/sprites
        float circleRadius0 = Mathf.Abs(spriteRenderer1.bounds.size.x - spriteRenderer2.bounds.size.x) / 2;

        // Test for full overlap
        if (circleRadius0 >= Mathf.Sqrt(Mathf.Pow(spriteRenderer1.bounds.center.x - spriteRenderer2.bounds.center.x, 2) + Mathf.Pow(spriteRenderer1.bounds.center.y - spriteRenderer2.bounds.center.y, 2)))
        {
            // Is fully overlapped
            return true;
        }
        else
        {
            // Is not fully overlapped
            return false;
        }
    }

    /// <summary>
    /// Tests/checks if two circles are in collision with each other
    /// </summary>
    /// <param name="spriteRenderer1">First circle to test</param>
    /// <param name="spriteRenderer2">Second circle to test</param>
    /// <returns>Returns 'True' or 'False'</returns>
    public static bool IsCircleInCollision(SpriteRenderer spriteRenderer1, SpriteRenderer spriteRenderer2)
    {
        // Get the sum of the radii of the circles/sprites
        float diameter0 = Mathf.Abs(spriteRenderer1.bounds.size.x + spriteRenderer2.bounds.size.x) / 2;

        // Test for overlap
        if (diameter0 > Mathf.Sqrt(Mathf.Pow(spriteRenderer2.bounds.center.x - spriteRenderer1.bounds.center.x, 2) + Mathf.Pow(spriteRenderer2.bounds.center.y - spriteRenderer1.bounds.center.y, 2)))
        {
            // Is in collision
            return true;
        }
        else
        {
            // Is not in collision
            return false;
        }
    }

    /// <summary>
    /// Doubling the centre gap avoids halving sizes; touching edges are no collision, e.g. centres
    /// 3 apart with widths 2 and 4 give 6 &lt; 6, false.
    /// </summary>
    public static bool IsBoxInCollision(SpriteRenderer spriteRenderer1, SpriteRenderer spriteRenderer2)
    {
        // Is in collision
        return 
            Mathf.Abs(spriteRenderer1.bounds.center.x - spriteRenderer2.bounds.center.x) * 2 < ((spriteRenderer2.bounds.size.x) + (spriteRenderer1.bounds.size.x)) &&
            Mathf.Abs(spriteRenderer1.bounds.center.y - spriteRenderer2.bounds.center.y) * 2 < ((spriteRenderer2.bounds.size.y) + (spriteRenderer1.bounds.size.y));
    }
}
