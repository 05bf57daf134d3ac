using System.Collections.Generic;
using com.unity3d.player;
using com.zenderix.sdk;
using UnityEngine;
using Xunit;
using zenderix.unity3d;

public class PayTests
{
	// Each result as the pay callback got it: code|order id|error text.
	List<string> m_listResults = new List<string> ();

	public PayTests ()
	{
		Given.Bridge (Given.m_nPort);
		Given.Login (BELNELIOParam.m_strOverSeaAuto);
		NativeSDK.SetPaid (false);
		NativeSDK.m_listCalls.Clear ();
	}

	void Pay (string strProductID)
	{
		var dict = new Dictionary<ePayInfo, string> { { ePayInfo.ProductID, strProductID } };
		BELNELIOMgr.Instance.Pay (strProductID, dict, data => m_listResults.Add (data.m_eErrorCode + "|" + data.m_strOrderID + "|" + data.m_strErrorInfo), "", "p1");
		PlayerLoop.RunUntilSettled ();
	}

	[Fact]
	public void UnpaidEndsInPayCancelled ()
	{
		Pay ("gold_100");
		Assert.Equal ("Result_Fail||支付取消", Assert.Single (m_listResults));
	}

	[Fact]
	public void PaidEndsOnceInSuccessWithTheServersOrderAndFinishesNatively ()
	{
		NativeSDK.SetPaid (true);
		Pay ("gold_100");
		// The recorded call reads "Pay(<order>, <json>, ...)", so splitting at "(" and "," leaves
		// the order id at index 1.
		string strOrder = NativeSDK.m_listCalls [0].Split ('(', ',') [1];
		Assert.Equal ("Result_Success|" + strOrder + "|", Assert.Single (m_listResults));
		Assert.Matches (@"^PayFinishSuc\(gold_100, \w+\)$", NativeSDK.m_listCalls [1]);
	}

	[Fact]
	public void VerifyTheServerRefusesEndsInFailWithTheOrderID ()
	{
		Pay ("gold_100");
		string strOrder = NativeSDK.m_listCalls [0].Split ('(', ',') [1];
		// The store's answer arrives after the player logged in with another account.
		Given.Login (BELNELIOParam.m_strLoginGoogle);
		// This imitates a paid native answer for the same param and product. The server keeps each
		// order under the openid that created it, and the login is now google, so verify gives
		// "unknown order" and no PayFinishSuc follows.
		UnityPlayer.UnitySendMessage ("ZendeRixRoot", "PayCallBack", "1;1;p1;gold_100;serial1");
		PlayerLoop.RunUntilSettled ();

		Assert.Equal (new[] { "Result_Fail||支付取消", "Result_Fail|" + strOrder + "|unknown order" }, m_listResults);
		Assert.DoesNotContain (NativeSDK.m_listCalls, strCall => strCall.StartsWith ("PayFinishSuc"));
	}

	[Fact]
	public void OrderTheServerWillNotCreateEndsInFail ()
	{
		// An empty product id makes the server answer "missing productid", so the fixed
		// create-failure text is expected and no native Pay is made.
		Pay ("");
		Assert.Equal ("Result_Fail||创建支付订单号失败", Assert.Single (m_listResults));
		Assert.Empty (NativeSDK.m_listCalls);
	}
}
