/*
 * Draws a column of test buttons with Unity's immediate-mode GUI, and each press calls a method on
 * the BELNELIOMgr singleton. Login and binding requests each build a new dictionary whose only
 * entry is Login_Type. The callback methods below only write what they receive to the Unity log.
 */
using UnityEngine;
using zenderix.unity3d;
using System.Collections.Generic;

public class SDKTest : MonoBehaviour
{
	/// <summary>
	/// OnGUI can run several times per frame, but GUILayout.Button returns true only for the event
	/// that completes a click, so each press sends one call.
	/// </summary>
	void OnGUI()
	{
		if(GUILayout.Button("InitSDK", GUILayout.Width(150),GUILayout.Height(70)))
		{
			BELNELIOMgr.Instance.InitBELNELIO();
		}

		if(GUILayout.Button("GuestLogin", GUILayout.Width(150),GUILayout.Height(70)))
		{
			Dictionary<eLoginInfo, string> loginInfo = new Dictionary<eLoginInfo, string>();
			loginInfo.Add(eLoginInfo.Login_Type,BELNELIOParam.m_strOverSeaAuto);
			// Login takes two callbacks: OnLoginSDK receives token data and OnSwitchSDK receives
			// an account string.
			BELNELIOMgr.Instance.Login(OnLoginSDK,OnSwitchSDK,loginInfo);
		}

		if(GUILayout.Button("BindGoogleLogin", GUILayout.Width(150),GUILayout.Height(70)))
		{
			Dictionary<eLoginInfo, string> loginInfo = new Dictionary<eLoginInfo, string>();
			loginInfo.Add(eLoginInfo.Login_Type,BELNELIOParam.m_strLoginGoogle);
			// The first argument selects the action: true binds the given login type and false
			// unbinds it.
			BELNELIOMgr.Instance.SetAccountBinding(true,loginInfo,OnBindAccount);

		}
		if(GUILayout.Button("UN_BindGoogleLogin", GUILayout.Width(150),GUILayout.Height(70)))
		{
			Dictionary<eLoginInfo, string> loginInfo = new Dictionary<eLoginInfo, string>();
			loginInfo.Add(eLoginInfo.Login_Type,BELNELIOParam.m_strLoginGoogle);
			BELNELIOMgr.Instance.SetAccountBinding(false,loginInfo,OnBindAccount);
		}

		if(GUILayout.Button("BindFacebook", GUILayout.Width(150),GUILayout.Height(70)))
		{
			Dictionary<eLoginInfo, string> loginInfo = new Dictionary<eLoginInfo, string>();
			loginInfo.Add(eLoginInfo.Login_Type,BELNELIOParam.m_strLoginFaceBook);
			BELNELIOMgr.Instance.SetAccountBinding(true,loginInfo,OnBindAccount);
		}

		if(GUILayout.Button("UN_BindFacebook", GUILayout.Width(150),GUILayout.Height(70)))
		{
			Dictionary<eLoginInfo, string> loginInfo = new Dictionary<eLoginInfo, string>();
			loginInfo.Add(eLoginInfo.Login_Type,BELNELIOParam.m_strLoginFaceBook);
			BELNELIOMgr.Instance.SetAccountBinding(false,loginInfo,OnBindAccount);
		}

	}

	public void OnLoginSDK(TortaDorTokenData info)
	{
		Debug.Log("OnLoginSDK:" + info);
	}

	public void OnSwitchSDK(string strAccount)
	{
		Debug.Log("OnLoginSDK1:" + strAccount);
	}

	public void OnBindAccount(BELNELIOBindAccount info)
	{
		// Only the error text of the binding result is logged.
		Debug.Log("OnLoginSDK1:" + info.m_strErrorInfo);
	}

	public void OnPayListFinish(string strInfo)
	{
		Debug.Log("pay11:" + strInfo);
	}

}
