using System.Collections.Generic;
using com.unity3d.player;
using com.zenderix.sdk;
using UnityEngine;
using Xunit;
using zenderix.unity3d;

public class NativeTests
{
	/// <summary>
	/// Stays null until the switch handler fires; the Destory test relies on that.
	/// </summary>
	string m_strSwitched = null;

	public NativeTests ()
	{
		Given.Bridge (Given.m_nPort);
		Given.Login (BELNELIOParam.m_strLoginGoogle, strAccount => m_strSwitched = strAccount);
		NativeSDK.m_listCalls.Clear ();
	}

	[Fact]
	public void RestoreReachesNativeSdk ()
	{
		BELNELIOMgr.Instance.Restore ();
		Assert.Equal (new[] { "Restore()" }, NativeSDK.m_listCalls);
	}

	[Fact]
	public void LogoutReachesNativeSdk ()
	{
		BELNELIOMgr.Instance.Logout ();
		Assert.Equal (new[] { "Logout()" }, NativeSDK.m_listCalls);
	}

	[Fact]
	public void NativeSwitchAccountReachesTheCallbackGivenToLogin ()
	{
		// UnitySendMessage only queues the message; it is delivered on the next frame that
		// RunUntilSettled runs.
		UnityPlayer.UnitySendMessage ("ZendeRixRoot", "OnSwitchAccount", "account2");
		PlayerLoop.RunUntilSettled ();
		Assert.Equal ("account2", m_strSwitched);
	}

	[Fact]
	public void GameDataIsSentAsJsonUnderTheJavaNames ()
	{
		// The expected JSON uses the enum names as keys, in the order they were added.
		var dict = new Dictionary<eExtInfo, string> { { eExtInfo.RoleID, "r1" }, { eExtInfo.ZoneName, "z1" } };
		BELNELIOMgr.Instance.CreatRole (dict);
		BELNELIOMgr.Instance.EnterGame (dict);
		BELNELIOMgr.Instance.GameUpdeteLevel (dict);
		string strJson = "({\"RoleID\":\"r1\",\"ZoneName\":\"z1\"})";
		Assert.Equal (new[] { "CreatRole" + strJson, "EnterGame" + strJson, "GameUpdateLevel" + strJson }, NativeSDK.m_listCalls);
	}

	[Fact]
	public void ExitGameReachesNativeSdk ()
	{
		BELNELIOMgr.Instance.ExitGame ();
		Assert.Equal (new[] { "ExitGame()" }, NativeSDK.m_listCalls);
	}

	[Fact]
	public void NativeLoginFailureReachesTheLoginCallback ()
	{
		TortaDorTokenData data = Given.Login (BELNELIOParam.m_strLoginWx);
		Assert.Equal (eResultInfo.Result_Fail, data.m_eErrorCode);
		Assert.Equal ("Cilent Login SDK Fail", data.m_strErrorInfo);
	}

	[Fact]
	public void DestoryDropsEveryCallback ()
	{
		// After Destory the queued switch message must not reach the handler, and all three
		// callback fields are expected to be null.
		BELNELIOMgr.Instance.Destory ();
		UnityPlayer.UnitySendMessage ("ZendeRixRoot", "OnSwitchAccount", "account2");
		PlayerLoop.RunUntilSettled ();
		Assert.Null (m_strSwitched);
		Assert.Null (BELNELIOMgr.Instance.m_onLogin);
		Assert.Null (BELNELIOMgr.Instance.m_onPay);
		Assert.Null (BELNELIOMgr.Instance.m_onSetAccountBind);
	}

	[Fact]
	public void EditorSkipsTheNativeCalls ()
	{
		// Platform is static; the next test's constructor sets it back to Android through
		// Given.Bridge.
		Application.platform = RuntimePlatform.WindowsEditor;
		var dict = new Dictionary<eExtInfo, string> { { eExtInfo.RoleID, "r1" } };
		BELNELIOMgr.Instance.Restore ();
		BELNELIOMgr.Instance.Logout ();
		BELNELIOMgr.Instance.CreatRole (dict);
		BELNELIOMgr.Instance.ExitGame ();
		BELNELIOMgr.Instance.Pay ("gold_100", new Dictionary<ePayInfo, string> (), data => { });
		PlayerLoop.RunUntilSettled ();
		Assert.Empty (NativeSDK.m_listCalls);
	}
}
