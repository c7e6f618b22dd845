/*
 * Sends an achievement ID and progress value to a native _UnlockAchievement function linked into
 * the app through __Internal.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace Services.API
{
	public class AchievementAPI : MonoBehaviour {

		[DllImport ("__Internal", EntryPoint="_UnlockAchievement")]
		private static extern void _UnlockAchievement(string achievementID, float progress);

		public static void UnlockAchievement(string achievementID, float progress)
		{
			_UnlockAchievement (achievementID, progress);
		}
	}
}
