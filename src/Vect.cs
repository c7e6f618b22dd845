using UnityEngine;

public static class Vect {

	public static Vector3 oneP2 = new Vector3(1.2f, 1.2f, 1.2f);
	public static Vector3 oneP5 = new Vector3(1.5f, 1.5f, 1.5f);
	public static Vector3 up = new Vector3(0.0f, 1.0f, 0.0f);
    public static Vector3 one = Vector3.one;
    public static Vector3 zero = Vector3.zero;
    public static Vector3 forward = Vector3.forward;
    public static Vector3 right = Vector3.right;

    //Size of each platform blocks
    public static Vector3 blockSize = new Vector3(12.81708f, 12.81708f, 12.81708f);

    //Size of each platform blocks when using zoom in camera
    public static Vector3 blockZoomSize = new Vector3(13.81708f, 13.81708f,13.81708f);
}
