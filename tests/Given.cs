using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using com.zenderix.sdk;
using UnityEngine;
using Xunit;
using zenderix.unity3d;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// What each test starts from: a GameData.cf of its own in StreamingAssets, the server stand-in on a
/// free port, and the bridge driven through the player loop as the program drives it.
/// </summary>
static class Given
{
	public static readonly string m_strShippedAssets = Path.Combine (AppContext.BaseDirectory, "StreamingAssets");
	public static readonly int m_nPort = FreePort ();
	public static readonly ZendeRixServer.Server m_server = new ZendeRixServer.Server (m_nPort);

	public static int FreePort ()
	{
		TcpListener listener = new TcpListener (IPAddress.Loopback, 0);
		listener.Start ();
		int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop ();
		return nPort;
	}

	public static string Assets (string strGameData)
	{
		string strDir = Directory.CreateTempSubdirectory ().FullName;
		File.WriteAllText (Path.Combine (strDir, "GameData.cf"), strGameData);
		Application.streamingAssetsPath = strDir;
		return strDir;
	}

	/// <summary>
	/// The shipped config pointed at this port, loaded on Android with nothing saved and no native call yet.
	/// </summary>
	public static void Bridge (int nPort)
	{
		Application.platform = RuntimePlatform.Android;
		Assets (File.ReadAllText (Path.Combine (m_strShippedAssets, "GameData.cf")).Replace ("18765", nPort.ToString ()));
		BELNELIOMgr.Instance.InitBELNELIO ();
		PlayerPrefs.SetString ("BELNELIO_LoginType", "");
		NativeSDK.m_listCalls.Clear ();
	}

	public static TortaDorTokenData Login (string strType, BELNELIOMgr.OnSwitchAccountCallBackHandler onSwitch = null)
	{
		TortaDorTokenData result = null;
		BELNELIOMgr.Instance.Login (data => result = data, onSwitch, new Dictionary<eLoginInfo, string> { { eLoginInfo.Login_Type, strType } });
		PlayerLoop.RunUntilSettled ();
		return result;
	}

	public static BELNELIOBindAccount Bind (bool isBind, string strType)
	{
		BELNELIOBindAccount result = null;
		BELNELIOMgr.Instance.SetAccountBinding (isBind, new Dictionary<eLoginInfo, string> { { eLoginInfo.Login_Type, strType } }, data => result = data);
		PlayerLoop.RunUntilSettled ();
		return result;
	}
}
