// Stand-in of the Android device that the Java bridge reaches, not Android itself: the Unity player's
// activity and message call, the telephony service and the secure settings, as C# classes of the same
// Java names. ANDROID_ID is an id of this machine, so the guest id stays the same here.
using System;
using System.IO;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static android.app.Activity currentActivity = new android.app.Activity ();

		public static void UnitySendMessage (string gameObject, string methodName, string message)
		{
			UnityEngine.PlayerLoop.SendMessage (gameObject, methodName, message);
		}
	}
}

namespace android.content
{
	public class Context
	{
		public const string TELEPHONY_SERVICE = "phone";
	}

	public class ContentResolver
	{
	}
}

namespace android.app
{
	public class Activity : android.content.Context
	{
		public object getSystemService (string name)
		{
			return name == TELEPHONY_SERVICE ? new android.telephony.TelephonyManager () : null;
		}

		public android.content.ContentResolver getContentResolver ()
		{
			return new android.content.ContentResolver ();
		}
	}
}

namespace android.telephony
{
	public class TelephonyManager
	{
		// This machine has no modem, so it has no device id.
		public string getDeviceId ()
		{
			return null;
		}
	}
}

namespace android.provider
{
	public class Settings
	{
		public class Secure
		{
			public const string ANDROID_ID = "android_id";

			public static string getString (android.content.ContentResolver resolver, string name)
			{
				if (name != ANDROID_ID) {
					return null;
				}
				string strMachineID = File.Exists ("/etc/machine-id") ? File.ReadAllText ("/etc/machine-id").Trim () : Environment.MachineName;
				return strMachineID.Length > 16 ? strMachineID.Substring (0, 16) : strMachineID;
			}
		}
	}
}
