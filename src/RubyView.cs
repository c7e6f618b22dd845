/*
 * Tags ruby objects so that GetCell can collect them and PlatformSetView can show or hide them.
 */
using UnityEngine;

public class RubyView : MonoBehaviour
{
	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
