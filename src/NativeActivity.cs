using UnityEngine;

public class NativeActivity : MonoBehaviour 
{
	public static NativeActivity Instance;
	const string UNITY_PACKAGE_NAME = "com.ralvetro.unitynative";

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			gameObject.name = "NativeActivity";
			DontDestroyOnLoad (gameObject);
		}
		else
		{
			Destroy (gameObject);
		}
	}

	public static bool IsPermitted(AndroidPermission permission)
	{
		#if  UNITY_ANDROID && !UNITY_EDITOR
		AndroidJavaClass ajavc = new AndroidJavaClass(UNITY_PACKAGE_NAME+".Permission");
		return ajavc.CallStatic<bool>("hasPermission",GetPermissionString(permission));
		#else
		return false;
		#endif
	}


	public static bool IsPermissionDeniedForever(AndroidPermission permission)
	{
		#if  UNITY_ANDROID && !UNITY_EDITOR
		AndroidJavaClass ajavc = new AndroidJavaClass(UNITY_PACKAGE_NAME+".Permission");
		return ajavc.CallStatic<bool>("isPermissionDeniedForever",GetPermissionString(permission));
		#else
		return false;
		#endif
	}


	public static void RequestPremission(AndroidPermission permission)
	{
		
		#if  UNITY_ANDROID && !UNITY_EDITOR
		AndroidJavaClass ajavc = new AndroidJavaClass(UNITY_PACKAGE_NAME+".Permission");
		ajavc.CallStatic("requestPermission",GetPermissionString(permission));
		#endif
	}

	public delegate void Permission(string permission);
	public static event Permission OnPermissionGranted;
	public static event Permission OnPermissionDeniedOnce;
	public static event Permission OnPermissionDeniedForever;

	public static string GetPermissionString(AndroidPermission permittion)
	{
		return "android.permission."+permittion.ToString();
	}

	void _OnPermissionGranted(string permission)
	{
		if(OnPermissionGranted!=null)
		{
			OnPermissionGranted (permission);
		}
	}

	void _OnPermissionDeniedOnce(string permission)
	{
		if(OnPermissionDeniedOnce!=null)
		{
			OnPermissionDeniedOnce (permission);
		}
	}

	void _OnPermissionDeniedForever(string permission)
	{
		if(OnPermissionDeniedForever!=null)
		{
			OnPermissionDeniedForever (permission);
		}
	}
}
