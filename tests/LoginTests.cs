using com.zenderix.sdk;
using UnityEngine;
using Xunit;
using zenderix.unity3d;

public class LoginTests
{
	public LoginTests ()
	{
		Given.Bridge (Given.m_nPort);
	}

	[Fact]
	public void FirstAutoLoginIsAGuestLoginWithTheDeviceIDVerifiedByTheServer ()
	{
		PlayerPrefs.SetString ("BELNELIO_GusetID", "");
		TortaDorTokenData data = Given.Login (BELNELIOParam.m_strOverSeaAuto);
		Assert.Equal (eResultInfo.Result_Success, data.m_eErrorCode);
		Assert.Equal ("3", data.m_strChannel);
		Assert.Equal (android.provider.Settings.Secure.getString (null, "android_id"), data.m_strOpenID);
		Assert.All (new[] { data.m_strTortaDorOpenID, data.m_strTortaDorToken, data.m_strTime, data.m_strKeyIndex }, Assert.NotEmpty);
		Assert.Equal (BELNELIOParam.m_strLoginGuest, ZendeRixTools.Instance.GetPlayerLoginType ());
		Assert.Empty (NativeSDK.m_listCalls);
	}

	[Fact]
	public void ProviderLoginGoesThroughTheNativeSdkAndTheServer ()
	{
		TortaDorTokenData data = Given.Login (BELNELIOParam.m_strLoginFaceBook);
		Assert.Equal (eResultInfo.Result_Success, data.m_eErrorCode);
		Assert.Equal ("4", data.m_strChannel);
		Assert.StartsWith ("4_", data.m_strOpenID);
		Assert.Equal (new[] { "Login({\"Login_Type\":\"4\"})" }, NativeSDK.m_listCalls);
	}

	/// <summary>
	/// The bind stores google:&lt;openid&gt; against the guest account, and the server's login
	/// checks bindings before hashing a new account, so the same ez_openid comes back.
	/// </summary>
	[Fact]
	public void AfterBindingGoogleTheAutoLoginGoesThroughGoogleToTheSameAccount ()
	{
		string strAccount = Given.Login (BELNELIOParam.m_strOverSeaAuto).m_strTortaDorOpenID;
		Assert.Equal (eResultInfo.Result_Success, Given.Bind (true, BELNELIOParam.m_strLoginGoogle).m_eErrorCode);

		TortaDorTokenData data = Given.Login (BELNELIOParam.m_strOverSeaAuto);
		Assert.Equal ("6", data.m_strChannel);
		Assert.Equal (strAccount, data.m_strTortaDorOpenID);
	}

	/// <summary>
	/// Once the binding is removed, a google login falls back to the account hashed from appid and
	/// openid, which differs from the guest account.
	/// </summary>
	[Fact]
	public void AfterUnbindingTheAutoLoginIsGuestAgain ()
	{
		string strAccount = Given.Login (BELNELIOParam.m_strOverSeaAuto).m_strTortaDorOpenID;
		Given.Bind (true, BELNELIOParam.m_strLoginGoogle);
		Assert.Equal (eResultInfo.Result_Success, Given.Bind (false, BELNELIOParam.m_strLoginGoogle).m_eErrorCode);
		Assert.Equal (BELNELIOParam.m_strLoginGuest, ZendeRixTools.Instance.GetPlayerLoginType ());

		Assert.Equal ("3", Given.Login (BELNELIOParam.m_strOverSeaAuto).m_strChannel);
		Assert.NotEqual (strAccount, Given.Login (BELNELIOParam.m_strLoginGoogle).m_strTortaDorOpenID);
	}

	/// <summary>
	/// Each Press runs one frame with that button down; RunUntilSettled then lets the queued native
	/// answers and requests finish before the checks.
	/// </summary>
	[Fact]
	public void PanelButtonsLoginAndBindWithTheTypeTheyName ()
	{
		new GameObject ().AddComponent<SDKTest> ();
		PlayerLoop.Press ("GuestLogin");
		PlayerLoop.RunUntilSettled ();
		Assert.Equal (BELNELIOParam.m_strLoginGuest, ZendeRixTools.Instance.GetPlayerLoginType ());

		PlayerLoop.Press ("BindGoogleLogin");
		PlayerLoop.RunUntilSettled ();
		Assert.Equal (new[] { "Login({\"Login_Type\":\"6\"})" }, NativeSDK.m_listCalls);
		Assert.Equal (BELNELIOParam.m_strLoginGoogle, ZendeRixTools.Instance.GetPlayerLoginType ());
	}

	/// <summary>
	/// A freshly freed port has no listener, so the request fails and the login callback gets
	/// Result_Fail with the fixed timeout text.
	/// </summary>
	[Fact]
	public void ServerDownReachesTheLoginCallbackAsATimeout ()
	{
		Given.Bridge (Given.FreePort ());
		TortaDorTokenData data = Given.Login (BELNELIOParam.m_strLoginGoogle);
		Assert.Equal (eResultInfo.Result_Fail, data.m_eErrorCode);
		Assert.Equal ("验证连接超时", data.m_strErrorInfo);
	}

	[Fact]
	public void RefusedResultReachesTheBindCallbackAsFail ()
	{
		// Nothing is bound to facebook, so the server's /unbind answers "not bound", which is
		// expected to reach the callback unchanged.
		Given.Login (BELNELIOParam.m_strOverSeaAuto);
		BELNELIOBindAccount bind = Given.Bind (false, BELNELIOParam.m_strLoginFaceBook);
		Assert.Equal (eResultInfo.Result_Fail, bind.m_eErrorCode);
		Assert.Equal ("not bound", bind.m_strErrorInfo);
	}
}
