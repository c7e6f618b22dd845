/*
 * Shared static vectors and wait objects that callers reuse instead of allocating new ones each
 * time, which matters most for WaitForSeconds yielded in coroutines. The fields are public static
 * and not readonly, so an assignment anywhere changes the value for every user.
 */
using UnityEngine;

public class PV {

	//Vector3
	public static Vector3 v_0_0_0 = Vector3.zero;
	public static Vector3 v_1_1_1 = Vector3.one;
	public static Vector3 v_1p2 = new Vector2 (1.2f, 1.2f);
    public static Vector3 v_0_m1_0 = Vector3.down;
	public static Vector3 v_m10_0_0 = new Vector3 (-10, 0, 0);
	public static Vector3 v_3p91_0_0 = new Vector3 (3.91f, 0, 0);
	public static Vector3 v_0_m30_0 = new Vector3 (0, -30, 0);
	public static Vector3 v_0_m450_0 = new Vector3 (0, -450, 0);
	public static Vector3 v_0_360_0 = new Vector3 (0, 360 , 0);
	public static Vector3 v_0_20_0 = new Vector3 (0, 20 ,0);

	//Waiting time
	public static WaitForSeconds wait_1s = new WaitForSeconds (1);
	public static WaitForSeconds wait_2s = new WaitForSeconds (2);
	public static WaitForSeconds wait_4s = new WaitForSeconds (4);
	public static WaitForSeconds wait_p25s = new WaitForSeconds (0.25f);
	public static WaitForSeconds wait_p15s = new WaitForSeconds (0.15f);
	public static WaitForSeconds wait_p5s = new WaitForSeconds (0.5f);
}
