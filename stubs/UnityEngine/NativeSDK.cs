// Stand-in of the phone's native login and billing SDK, the Java class that GameData.cf's PackageName
// names; a sign-in and billing service is not rebuilt. Login signs in at once for the providers it
// has; Pay answers unpaid unless a test's own call sets it paid. Every call is printed and recorded.
using System;
using System.Collections.Generic;
using System.Text.Json;
using com.unity3d.player;

namespace com.zenderix.sdk
{
	public class NativeSDK
	{
		public static List<string> m_listCalls = new List<string> ();
		static bool m_isPaid = false;

		/// <summary>
		/// For a test's own call only: the store then answers each purchase as paid.
		/// </summary>
		public static void SetPaid (bool isPaid)
		{
			m_isPaid = isPaid;
		}

		static void Record (string strName, params string[] args)
		{
			string strCall = strName + "(" + string.Join (", ", args) + ")";
			Console.WriteLine ("NativeSDK." + strCall);
			m_listCalls.Add (strCall);
		}

		static void Answer (string strMethod, string strText)
		{
			UnityPlayer.UnitySendMessage ("ZendeRixRoot", strMethod, strText);
		}

		static string ReadJson (string strJson, string strKey)
		{
			try {
				return JsonDocument.Parse (strJson).RootElement.GetProperty (strKey).GetString ();
			} catch (Exception) {
				return "";
			}
		}

		static string DeviceID ()
		{
			return android.provider.Settings.Secure.getString (null, android.provider.Settings.Secure.ANDROID_ID);
		}

		public static void Login (string strLogin)
		{
			Record ("Login", strLogin);
			string strType = ReadJson (strLogin, "Login_Type");
			// The providers of this SDK: facebook "4", gamecenter "5" and google "6".
			if (strType == "4" || strType == "5" || strType == "6") {
				Answer ("LoginCallBack", "1;1;" + strType + "_" + DeviceID () + ";" + Guid.NewGuid ().ToString ("N"));
			} else {
				Answer ("LoginCallBack", "0");
			}
		}

		public static void Restore ()
		{
			Record ("Restore");
		}

		public static void Pay (string strOrder, string strJson, string strCustom, string strParam, string strServerParam)
		{
			Record ("Pay", strOrder, strJson, strCustom, strParam, strServerParam);
			if (m_isPaid) {
				Answer ("PayCallBack", "1;1;" + strParam + ";" + ReadJson (strJson, "ProductID") + ";" + Guid.NewGuid ().ToString ("N"));
			} else {
				Answer ("PayCallBack", "0");
			}
		}

		public static void PayFinishSuc (string strProductID, string strSerialnumber)
		{
			Record ("PayFinishSuc", strProductID, strSerialnumber);
		}

		public static void Logout ()
		{
			Record ("Logout");
		}

		public static void CreatRole (string strJson)
		{
			Record ("CreatRole", strJson);
		}

		public static void EnterGame (string strJson)
		{
			Record ("EnterGame", strJson);
		}

		public static void GameUpdateLevel (string strJson)
		{
			Record ("GameUpdateLevel", strJson);
		}

		public static void ExitGame ()
		{
			Record ("ExitGame");
		}

		public static void GetDeviceID ()
		{
			Record ("GetDeviceID");
			Answer ("GuestUUIDCallBack", DeviceID ());
		}
	}
}
