using System;
using UnityEngine;

namespace Services.API
{
	public class ShareAPI {

		//FOR ANDROID ONLY: Without this file, Android might not be able to share images in gallery.

		public static void ShareImage(string title, string message, Texture2D texture)
		{
			byte[] imageBytes = texture.EncodeToPNG ();

			string imageBase64Data = Convert.ToBase64String (imageBytes);

			AndroidJavaClass jc = new AndroidJavaClass("themascoteers.com.nativeshare.NativeShare");
			using (jc)
			{
				jc.CallStatic("shareImage", title, message, imageBase64Data);
			}
		}
	}
}
