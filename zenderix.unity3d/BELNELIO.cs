/*
 * Connects game code to a native login and payment SDK on Android or iOS, and checks each native
 * result against a web service before reporting it to the game. BELNELIOMgr turns enum-keyed
 * dictionaries into JSON and forwards them to a platform bridge, a BELNELIO subclass chosen at the
 * first Login. Native results are ';'-separated strings whose first field is a status. Login,
 * bind, unbind and payment results are sent as token lists through ZendeRixTools, and the JSON
 * answers are routed to the stored callbacks. InitBELNELIO must run before Login, which creates
 * the bridge and sets the game, channel and player IDs that later payment, reporting and binding
 * requests read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using System.Runtime.InteropServices;


namespace zenderix.unity3d
{
	/// <summary>
	/// Platform bridge that the manager calls into; every member returns void, so these calls only
	/// pass requests and their data down to the platform.
	/// </summary>
	internal abstract class BELNELIO
	{
		public abstract void InitSDK (string strPackageName);
		public abstract void Login (string strLogin = "");
		public abstract void Restore ();
		public abstract void Pay (string strOrder,string strJson, string strCustom,string strParam , string strServerParam = "");
		public abstract void PayFinishSuc (string strProductID,string strSerialnumber);
		public abstract void Logout ();
		public abstract void CreatRole(string strJson);
		public abstract void EnterGame(string strJosn);
		public abstract void GameUpdeteLevel(string strJson);
		public abstract void ExitGame();
		public abstract void GetGuestUUID ();
		public abstract void SetGuestUUID (string strUUID);
	}
	
	/// <summary>
	/// Android bridge that forwards each call as a static method call on the Java class named by
	/// the package name.
	/// </summary>
	internal class BELNELIOAndroid:BELNELIO
	{
		/// <summary>
		/// Static, so all instances share one Java class handle, and each InitSDK call replaces it
		/// for every instance.
		/// </summary>
		private static AndroidJavaClass m_ajc = null;

		/// <summary>
		/// Binding the Java class here means the other methods can call m_ajc straight after
		/// construction.
		/// </summary>
		public BELNELIOAndroid (string strPackageName)
		{
			InitSDK (strPackageName);
		}
		
		public override void InitSDK (string strPackageName)
		{
			m_ajc = new AndroidJavaClass (strPackageName);
		}
		
		public override void Login (string strLogin = "")
		{
			m_ajc.CallStatic ("Login", strLogin);
		}
		
		public override void Restore ()
		{
			m_ajc.CallStatic ("Restore");
		}

		public override void Pay (string strOrder, string strJson, string strCustom, string strParam, string strServerParam = "")
		{
			// The five strings go in this order (order id, pay JSON, custom, param, server param),
			// so the Java method must accept five string arguments in the same order.
			m_ajc.CallStatic ("Pay", strOrder, strJson, strCustom, strParam, strServerParam);
		}
		
		public override void PayFinishSuc (string strProductID, string strSerialnumber)
		{
			m_ajc.CallStatic ("PayFinishSuc", strProductID, strSerialnumber);
		}
		
		public override void Logout ()
		{
			m_ajc.CallStatic ("Logout");
		}

        public override void CreatRole(string strJson)
        {
			m_ajc.CallStatic ("CreatRole", strJson);
        }
		
		public override void EnterGame(string strJson)
		{
			m_ajc.CallStatic ("EnterGame", strJson);
		}
		
		public override void GameUpdeteLevel(string strJson)
		{
			// The Java method is named "GameUpdateLevel", which is spelled differently from this
			// method's own name.
			m_ajc.CallStatic ("GameUpdateLevel", strJson);
		}
		
		public override void ExitGame()
		{
			m_ajc.CallStatic ("ExitGame");
		}
		
		public override void GetGuestUUID ()
		{
			// Calls the Java method "GetDeviceID"; nothing comes back through this call.
			m_ajc.CallStatic ("GetDeviceID");
		}
		
		public override void SetGuestUUID (string strUUID)
		{
		}
				
						
	}
	
	/// <summary>
	/// Singleton component that owns the bridge, the loaded channel config, the player and order
	/// IDs from the last login or order, and the game's callbacks.
	/// </summary>
	public class BELNELIOMgr:MonoBehaviour
	{
		private static BELNELIOMgr _instance = null;
		/// <summary>
		/// Created on first access as a component on the ZendeRixTools root object.
		/// </summary>
		public static BELNELIOMgr Instance
		{
			get
			{
				// Unity's overloaded equality makes a destroyed component compare equal to null,
				// so a new component is added in that case as well.
				if (_instance == null) 
				{
					GameObject obj = ZendeRixTools.Instance.GetGameobjectRoot();
					_instance = obj.AddComponent<BELNELIOMgr>();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Stays null until the first Login reaches a configured channel; only iPhone and Android
		/// players create one, so on other platforms it stays null.
		/// </summary>
		private BELNELIO m_BELNELIO = null;		
		/// <summary>
		/// Channel config keyed by the game-data key that ZendeRixTools derives from a login type;
		/// InitBELNELIO replaces the whole dictionary.
		/// </summary>
		private Dictionary<string,GameJsonData>  m_DictGameJsonData = new Dictionary<string, GameJsonData>();		
		/// <summary>
		/// These defaults stand until Login or SetAccountBinding copies the values from the channel
		/// config.
		/// </summary>
		private string m_strGameID = "0";
		private string m_strPackageName = "";
		private string m_strLoginChannelID = "0";
		private string m_strPayChannelID = "0";
		/// <summary>
		/// Set when the server creates an order, and sent with the next payment verification.
		/// </summary>
		private string m_strOrderID = "";
		/// <summary>
		/// SDK version from the last native login result ("1" until then), reused in order and
		/// payment-verification requests.
		/// </summary>
		private string m_strSDKVer = "1";
		private string m_strOpenID = "";
		private string m_strEZ_OpenID = "";
		private string m_strToken = "";
		private string m_strPlayerLoginType = "";
		/// <summary>
		/// Filled from a successful login answer, and sent as ez_token only in bind and unbind
		/// requests.
		/// </summary>
		private string m_strEzToken = "";
		/// <summary>
		/// Selects both the request URL and which callback receives a login-style result; the
		/// answer lambdas read it when the answer arrives, so the value from the latest Login or
		/// SetAccountBinding call applies.
		/// </summary>
		private HttpType m_eHttpCallBack = HttpType.m_nLogin;
		public OnLoginCallBackHandler m_onLogin;
		public OnLoginBindAccount  m_onSetAccountBind;
		public OnSwitchAccountCallBackHandler m_onSwitchAccount;
		public OnPayCallBackHandler m_onPay;

		#region 初始化

		/// <summary>
		/// A null config is logged and kept as it is.
		/// </summary>
		public void InitBELNELIO ()
		{
			m_DictGameJsonData = ZendeRixTools.Instance.GetCurPackageInfo ();
			if (m_DictGameJsonData == null) {
				Debug.LogError ("GameData配置文件出错");
			}
		}

		#endregion

		#region 登录
		
		/// <summary>
		/// Resolves the login type, takes that channel's config, and creates the bridge on first
		/// use. It then either logs in as a guest or asks the native SDK to log in with the login
		/// data as JSON. The callbacks and mode are stored before the checks, so they stay set even
		/// when a check returns early.
		/// </summary>
		public void Login (OnLoginCallBackHandler onLogin,OnSwitchAccountCallBackHandler onSwitchAccount, Dictionary<eLoginInfo,string> DicLoginData)
		{		
			m_onLogin = onLogin;
			m_onSwitchAccount = onSwitchAccount;			
			m_eHttpCallBack = HttpType.m_nLogin;			
			
			if (DicLoginData.Count <= 0) {
				Debug.LogError ("ZendeRix:没有填入登录类型字段0.自动；1.QQ；2.WX；3.游客");
				return;
			}
			
			if (!DicLoginData.ContainsKey (eLoginInfo.Login_Type)) {
				Debug.LogError ("ZendeRix:没有填入登录类型字段Login_Type");
				return;
			}

			m_strPlayerLoginType = DicLoginData [eLoginInfo.Login_Type];
            
            string strPlayerLoginTpye = ZendeRixTools.Instance.GetPlayerLoginType ();
            Debug.LogError("BELNELIO:" + strPlayerLoginTpye);

            // An auto login reuses the type saved after the last verified login, or guest when
            // none was saved; for example, a saved "" becomes the guest type. The caller's
            // dictionary is rewritten as well, so the JSON built below carries the resolved type.
            if (m_strPlayerLoginType == BELNELIOParam.m_strOverSeaAuto)
            {
                if (strPlayerLoginTpye == "" || strPlayerLoginTpye == BELNELIOParam.m_strLoginGuest)
                {
                    m_strPlayerLoginType = BELNELIOParam.m_strLoginGuest;
                    DicLoginData[eLoginInfo.Login_Type] = BELNELIOParam.m_strLoginGuest;
                }
                else
                {
                    m_strPlayerLoginType = strPlayerLoginTpye;
                    DicLoginData[eLoginInfo.Login_Type] = strPlayerLoginTpye;
                }
            }



			// Each enum key becomes a JSON property named by its ToString(). Count is at least one
			// here because of the check above.
			JsonData aJsonData = new JsonData();	
			string strJsonData = "";
			if (DicLoginData.Count > 0) {
				foreach (eLoginInfo key in DicLoginData.Keys) {
					aJsonData [key.ToString ()] = DicLoginData [key];
				}
				
				strJsonData = aJsonData.ToJson ();		
			}

			string strGamedataKey = ZendeRixTools.Instance.GetGameDataKeyByLoginType (m_strPlayerLoginType);

			// A login type with no config entry is logged and the login stops here.
			GameJsonData GameData = m_DictGameJsonData.ContainsKey (strGamedataKey) ? m_DictGameJsonData [strGamedataKey] : null;
			if (GameData == null) {
				Debug.LogError ("ZendeRix:没有配置当前登录的渠道");
				return;
			}
			
			// Copies the channel's game, package, login and pay IDs, and sets
			// ZendeRixTools.m_strHttps from the same channel.
			m_strGameID = GameData.m_strGameID;
			m_strPackageName = GameData.m_strPackageName;
			m_strLoginChannelID = GameData.m_strLoginChannel;
			m_strPayChannelID = GameData.m_strPayChannel;
			ZendeRixTools.Instance.m_strHttps = GameData.m_strHttps;
			// Built only once, with the package name of the first configured login; later logins
			// keep this bridge even when their channel's package name differs.
			if (m_BELNELIO == null) {
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					m_BELNELIO = new EZSDKiOS(m_strPackageName);
				}else if(Application.platform == RuntimePlatform.Android)
				{
					m_BELNELIO = new BELNELIOAndroid(m_strPackageName);
				}
			}
			

			
			// A guest login never calls the native Login. On iOS it uses the saved guest id; on
			// Android a stored id is wrapped as a success string and verified directly.
			if (m_strPlayerLoginType == BELNELIOParam.m_strLoginGuest) {
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					GuestLoginUUID();
				}else if(Application.platform == RuntimePlatform.Android)
				{
					string strGuestLoginID = ZendeRixTools.Instance.GetGuestLoginIDByGuid();
					if(String.IsNullOrEmpty(strGuestLoginID))
					{
						Debug.LogError("ZendeRix:获取游客账号失败");
					}else
					{
						// The "1;1;" prefix makes the string read as status 1 and SDK version 1,
						// with the id as openid; for example, "abc" becomes "1;1;abc", which
						// LoginCallBack splits into three fields with an empty token and param.
						strGuestLoginID = "1;1;" + strGuestLoginID;
						LoginCallBack(strGuestLoginID);
					}
				}

			} else if (m_BELNELIO != null) {
				m_BELNELIO.Login (strJsonData);
			}
					
		}
		
		/// <summary>
		/// Parses a result "status;sdkver;openid[;token[;param]]". For status "1" it sends the
		/// fields to the server check for the current mode. Status "0" reports failure at once, and
		/// any other status ends the method without a callback.
		/// </summary>
		private void LoginCallBack (string strInfo)
		{
			string[] SubStrings = strInfo.Split (';');			
			TortaDorTokenData info = new TortaDorTokenData ();
			BELNELIOBindAccount  BindInfo = new BELNELIOBindAccount ();

			if (SubStrings [0] == "0") {
				if (m_onLogin != null && m_eHttpCallBack == HttpType.m_nLogin) {
					info.m_eErrorCode = eResultInfo.Result_Fail;
					info.m_strErrorInfo = "Cilent Login SDK Fail";	
					Debug.LogError ("ZendeRix:SDK登录失败" + strInfo);
					m_onLogin (info);
				} else if ((m_eHttpCallBack == HttpType.m_nBind || m_eHttpCallBack == HttpType.m_unBind) && m_onSetAccountBind != null) {
					BindInfo.m_eErrorCode = eResultInfo.Result_Fail;
					BindInfo.m_strErrorInfo = "Cilent Login SDK Fail";
					Debug.LogError ("ZendeRix:SDK登录失败" + strInfo);						
					m_onSetAccountBind (BindInfo);
				}

				return;
			}
			
			if (SubStrings [0] == "1") {

				if (SubStrings.Length < 3) {					

					if (m_eHttpCallBack == HttpType.m_nLogin) {
						info.m_eErrorCode = eResultInfo.Result_Fail;
						info.m_strErrorInfo = "SDK登录成功，SDK返回参数数量错误";	
						Debug.LogError ("ZendeRix:SDK登录成功，请至少返回3个参数" + strInfo);						
						m_onLogin (info);
					}
					else if (m_eHttpCallBack == HttpType.m_nBind ||	m_eHttpCallBack == HttpType.m_unBind) {
						BindInfo.m_eErrorCode = eResultInfo.Result_Fail;
						BindInfo.m_strErrorInfo = "SDK登录成功，SDK返回参数数量错误";
						Debug.LogError ("ZendeRix:SDK登录失败" + strInfo);						
						m_onSetAccountBind (BindInfo);
					}
					return;
				}
				
				string strSDKVer = "";
				string strOpenID = "";
				string strToken = "";
				string param = "";
				string ez_token = "";
				
				strSDKVer = SubStrings [1];
				strOpenID = SubStrings [2];
				
				// For example, "1;2;oid;tok;p" gives ver "2", openid "oid", token "tok" and param
				// "p"; "1;2;oid;tok" leaves param empty; any fields after the fifth are ignored.
				if (SubStrings.Length > 4) {
					strToken = SubStrings [3];
					param = SubStrings [4];
				} else if (SubStrings.Length > 3) {
					strToken = SubStrings [3];
				} 
				
				// The version and token are kept for later order requests; the openid is stored
				// only after the server accepts a plain login.
				m_strSDKVer = strSDKVer;		
				m_strToken = strToken;
				
				// A plain login sends ez_token empty; bind and unbind send the token from the last
				// successful login.
				if (m_eHttpCallBack == HttpType.m_nBind || m_eHttpCallBack == HttpType.m_unBind) {
					ez_token = m_strEzToken;
				}
				
				TokenStruct tsAppid = new TokenStruct ("appid", m_strGameID);
				TokenStruct tsChannel = new TokenStruct ("channel", m_strLoginChannelID);
				TokenStruct tsVer = new TokenStruct ("ver", strSDKVer);
				TokenStruct tsOpenid = new TokenStruct ("openid", strOpenID);
				TokenStruct tsToken = new TokenStruct ("token", strToken);
				TokenStruct tsParam = new TokenStruct ("param", param);
				TokenStruct tsEztokem = new TokenStruct ("ez_token", ez_token);
				
				
				// The token list is shared inside ZendeRixTools and cleared before each request.
				// Another request built before StartWWWW reads it would mix fields, so clearing
				// and adding must stay back to back.
				ZendeRixTools.Instance.CleanTokenStructData ();	
				ZendeRixTools.Instance.AddTokenStruct (tsAppid);
				ZendeRixTools.Instance.AddTokenStruct (tsChannel);
				ZendeRixTools.Instance.AddTokenStruct (tsVer);
				ZendeRixTools.Instance.AddTokenStruct (tsOpenid);
				ZendeRixTools.Instance.AddTokenStruct (tsToken);
				ZendeRixTools.Instance.AddTokenStruct (tsParam);
				ZendeRixTools.Instance.AddTokenStruct (tsEztokem);
				
				
				// The URL is looked up for the current mode, while the token fields stay the same
				// for login, bind and unbind.
				string strLoginInfo = ZendeRixTools.Instance.GetCurHttpInfoByType (m_eHttpCallBack);
				ZendeRixTools.Instance.StartWWWW (strLoginInfo, (strJsonData) => {
					
					// Only the error fields are set here; the dispatch at the end of the lambda
					// still delivers the result.
					if (strJsonData == "-1") {
						if (m_eHttpCallBack == HttpType.m_nLogin) {
							info.m_eErrorCode = eResultInfo.Result_Fail;
							info.m_strErrorInfo = "验证连接超时";
							Debug.LogError ("ZendeRix:登录SDK成功" + strJsonData);
						} else if(m_eHttpCallBack == HttpType.m_nBind || m_eHttpCallBack == HttpType.m_unBind){
							BindInfo.m_eErrorCode = eResultInfo.Result_Fail;
							BindInfo.m_strErrorInfo = "验证连接超时";
							Debug.LogError ("ZendeRix:登录SDK成功" + strJsonData);
						}
					} else {
						// A missing key or malformed JSON is caught and logged. The callback below
						// still fires, with the result set to fail.
						try {
							JsonData jd = LitJson.JsonMapper.ToObject (strJsonData);
							string strResult = jd ["result"].ToString ();
							
							if (strResult == "success") {

								// Only a plain login stores the returned ids and token; bind and
								// unbind keep the existing ids and only report success.
								if (m_eHttpCallBack == HttpType.m_nLogin) {
									info.m_strChannel = jd ["channel"].ToString ();
									info.m_strOpenID = jd ["openid"].ToString ();
									info.m_strTortaDorOpenID = jd ["ez_openid"].ToString ();
									info.m_strTortaDorToken = jd ["ez_token"].ToString ();
									info.m_strTime = jd ["ts"].ToString ();
									info.m_strKeyIndex = jd ["key_index"].ToString ();
									info.m_eErrorCode = eResultInfo.Result_Success;
									Debug.LogError ("ZendeRix:登录SDK成功，服务器验证返回成功");
									
									m_strOpenID = info.m_strOpenID;
									m_strEZ_OpenID = info.m_strTortaDorOpenID;
									m_strEzToken = info.m_strTortaDorToken;
								} else {
									BindInfo.m_eErrorCode = eResultInfo.Result_Success;
									BindInfo.m_strErrorInfo = m_eHttpCallBack.ToString () + "成功";
								}

								// Saving the login type lets the next auto login reuse it; an
								// unbind then overwrites it with guest, so the next auto login
								// becomes a guest login.
								ZendeRixTools.Instance.SetPlayerLoginType (m_strPlayerLoginType);
								if(m_eHttpCallBack == HttpType.m_unBind)
								{
									ZendeRixTools.Instance.SetPlayerLoginType(BELNELIOParam.m_strLoginGuest);
								}
							} else {
								if (m_eHttpCallBack == HttpType.m_nLogin) {
									info.m_eErrorCode = eResultInfo.Result_Fail;
									info.m_strErrorInfo = strResult;						
									Debug.LogError ("ZendeRix:登录SDK成功，服务器验证返回失败" + strJsonData);
								} else if (m_eHttpCallBack == HttpType.m_nBind ||
										   m_eHttpCallBack == HttpType.m_unBind) {
									BindInfo.m_eErrorCode = eResultInfo.Result_Fail;
									BindInfo.m_strErrorInfo = strResult;						
									Debug.LogError ("ZendeRix:登录SDK成功，服务器验证返回失败" + strJsonData);					
								}
							}
						} catch (Exception ex) {
							// Both result objects are marked failed because the mode decides below
							// which one is sent.
							info.m_eErrorCode = eResultInfo.Result_Fail;
							BindInfo.m_eErrorCode = eResultInfo.Result_Fail;
							Debug.LogError ("ZendeRix=" + ex.ToString ());
						}
					}
					

                   

					// Timeouts, server answers and caught exceptions all reach this dispatch; a
					// mode whose callback is null drops the result.
					if (m_onLogin != null && m_eHttpCallBack == HttpType.m_nLogin) {
						m_onLogin (info);
                       
					}
					else if(m_onSetAccountBind != null && 
						    (m_eHttpCallBack == HttpType.m_nBind || m_eHttpCallBack == HttpType.m_unBind))
					    m_onSetAccountBind(BindInfo);
				});
			}
		}
		
		/// <summary>
		/// In the editor this does nothing; elsewhere it goes to the bridge that Login created.
		/// </summary>
		public void Restore ()
		{
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {

			} else
				m_BELNELIO.Restore ();
		}

		#endregion

		#region 支付
		
		/// <summary>
		/// Creates a server order first, then hands it to the native pay call. In the editor
		/// nothing happens and onPay is never called.
		/// </summary>
		public void Pay (string strProductID, Dictionary<ePayInfo,string> DicPayData, OnPayCallBackHandler onPay, string strcustom = "", string strParam = "")
		{
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
				
			} else {
				
				m_onPay = onPay;
				
				GetPayOrderByProduct (strProductID, strcustom,strParam,(strOrder,strServParam)=>{
					
					// An empty order id means the server did not create the order. A failed request
					// ("-1") was already reported by GetPayOrderByProduct and does not reach here.
					if (string.IsNullOrEmpty (strOrder)) {
						Debug.LogError ("ZendeRix:创建订单号失败");
						if (m_onPay != null) {
							TortaDorPayData info = new TortaDorPayData ();
							info.m_eErrorCode = eResultInfo.Result_Fail;
							info.m_strErrorInfo = "创建支付订单号失败";
							m_onPay (info);
						}
						return;
					}
					// Kept so that PayCallBack can send this order id with the verification
					// request.
					m_strOrderID = strOrder;
			 
					JsonData aJsonData = new JsonData (); 
					string strJasonData = "";
					if (DicPayData.Count > 0) {
						foreach (ePayInfo key in DicPayData.Keys) {
							aJsonData [key.ToString ()] = DicPayData [key];
						}
						
						strJasonData = aJsonData.ToJson ();		
					}
					// The server param from the order answer is passed through unchanged as the
					// last argument.
					m_BELNELIO.Pay (strOrder, strJasonData, strcustom,strParam , strServParam);
				});			
			}
		}
		
		/// <summary>
		/// Parses "status;kind;param;productid;serial". "0" reports a cancel, "1;1;..." is verified
		/// with the server, and "1;2" reports success without verification. Any other string
		/// reaches the final callback with the info left at its default fields.
		/// </summary>
		private void PayCallBack (string strInfo)
		{
			string[] SubStrings = strInfo.Split (';');			
			TortaDorPayData info = new TortaDorPayData ();
			if (SubStrings [0] == "0") {
				if (m_onPay != null) {
					info.m_eErrorCode = eResultInfo.Result_Fail;
					info.m_strErrorInfo = "支付取消";	
					m_onPay (info);
				}
				return;
			}

			if (SubStrings [0] == "1" && SubStrings [1] == "1") {

				// A result with fewer than five fields is only logged, so onPay is not called for
				// it.
				if (SubStrings.Length < 5) {
					Debug.LogError ("ZendeRix:充值成功，请至少返回5个参数");
					return;
				}

				string strParam = SubStrings [2];
				string strProductID = SubStrings [3];
				string strSerNumber = SubStrings [4];

				// The channel here is the pay channel; ver, openid and the order id come from the
				// last login and order.
				TokenStruct tsAppid = new TokenStruct ("appid", m_strGameID);
				TokenStruct tsChannel = new TokenStruct ("channel", m_strPayChannelID);
				TokenStruct tsVer = new TokenStruct ("ver", m_strSDKVer);
				TokenStruct tsOpenid = new TokenStruct ("openid", m_strOpenID);
				TokenStruct tsOrderid = new TokenStruct ("order_id", m_strOrderID);
				TokenStruct tsParam = new TokenStruct ("param", strParam);
				
				ZendeRixTools.Instance.CleanTokenStructData ();	
				ZendeRixTools.Instance.AddTokenStruct (tsAppid);
				ZendeRixTools.Instance.AddTokenStruct (tsChannel);
				ZendeRixTools.Instance.AddTokenStruct (tsVer);
				ZendeRixTools.Instance.AddTokenStruct (tsOpenid);
				ZendeRixTools.Instance.AddTokenStruct (tsOrderid);
				ZendeRixTools.Instance.AddTokenStruct (tsParam);
				
				string strPayInfo = ZendeRixTools.Instance.GetCurHttpInfoByType (HttpType.m_nPayInfo);

				// This verification is asynchronous, so the pay callback fires from its answer,
				// with the info that answer filled, and not at the end of the method.
				ZendeRixTools.Instance.StartWWWW (strPayInfo, (strPay) => {
					// "-1" is how StartWWWW reports a failed or timed-out request; it is not JSON.
					if (strPay == "-1") {
						if (m_onPay != null) {
							info.m_eErrorCode = eResultInfo.Result_Fail;
							info.m_strErrorInfo = "验证连接超时";
							m_onPay (info);
						}
						return;
					}
					JsonData jd = LitJson.JsonMapper.ToObject (strPay);
					string strResult = jd ["result"].ToString ();
					if (strResult == "success") {
						info.m_eErrorCode = eResultInfo.Result_Success;
						info.m_strOrderID = jd ["order_id"].ToString ();					
						// Confirms the purchase to the native SDK with the product id and serial
						// number from the native result, before the game's callback runs.
						m_BELNELIO.PayFinishSuc (strProductID,strSerNumber);						
					} else {
						info.m_eErrorCode = eResultInfo.Result_Fail;
						info.m_strOrderID = jd ["order_id"].ToString ();
						info.m_strErrorInfo = strResult;	
						Debug.LogError ("ZendeRix:支付失败" + strPay);
					}
					if (m_onPay != null) {
						m_onPay (info);
					}
				});
				// Returning here keeps the dispatch below from firing before the server answer
				// arrives.
				return;
			} else if (SubStrings [0] == "1" && SubStrings [1] == "2") {
				info.m_eErrorCode = eResultInfo.Result_Success;
			}
			
			if (m_onPay != null) {
				m_onPay (info);
			}
		}

		#endregion

		#region 登出
		
		public void Logout ()
		{
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
				
			} else
				m_BELNELIO.Logout ();
		}
		
		/// <summary>
		/// Passes the account string to the switch-account callback that Login stored; in the
		/// editor it does nothing.
		/// </summary>
		private void OnSwitchAccount (string strAccount)
		{
			
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
				
			} else if (m_onSwitchAccount != null) {			
				m_onSwitchAccount (strAccount);			
			}
		}

		#endregion

		#region 数据上报
		
		//创建角色成功
		public void CreatRole (Dictionary<eExtInfo,string> DictExInfo)
		{
			
			// An empty dictionary skips the JSON building and passes an empty string to the
			// bridge.
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
				
			} else {
				
				JsonData aJsonData = new JsonData ();		
				string strJsonData = "";		
				if (DictExInfo.Count > 0) {
					foreach (eExtInfo key in DictExInfo.Keys) {
						aJsonData [key.ToString ()] = DictExInfo [key];
					}
					
					strJsonData = aJsonData.ToJson ();		
				}
				
				m_BELNELIO.CreatRole (strJsonData);
			}
		}
		//进入游戏开始
		public void EnterGame (Dictionary<eExtInfo,string> DictExInfo)
		{
			
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
				
			} else {
				
				// Same JSON building as CreatRole; only the bridge method differs.
				JsonData aJsonData = new JsonData ();		
				string strJsonData = "";		
				if (DictExInfo.Count > 0) {
					foreach (eExtInfo key in DictExInfo.Keys) {
						aJsonData [key.ToString ()] = DictExInfo [key];
					}
					
					strJsonData = aJsonData.ToJson ();		
				}
				
				m_BELNELIO.EnterGame (strJsonData);
			}
		}
		
		//更新用户等级
		public void GameUpdeteLevel (Dictionary<eExtInfo,string> DictExInfo)
		{
			
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
				
			} else {
				
				JsonData aJsonData = new JsonData ();		
				string strJsonData = "";		
				if (DictExInfo.Count > 0) {
					foreach (eExtInfo key in DictExInfo.Keys) {
						aJsonData [key.ToString ()] = DictExInfo [key];
					}
					
					strJsonData = aJsonData.ToJson ();		
				}
				m_BELNELIO.GameUpdeteLevel (strJsonData);
			}
		}

		public void ExitGame ()
		{			
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {

			} else
				m_BELNELIO.ExitGame ();
		}

		/// <summary>
		/// On device builds this drops all four callbacks, so later results reach no game code
		/// wherever the dispatch checks for null; the editor keeps them.
		/// </summary>
		public void Destory ()
		{
			if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
				
			} 
			else
			{
				if(m_onPay != null)
				{
					m_onPay = null;
				}
				if(m_onLogin != null)
				{
					m_onLogin = null;
				}
				if(m_onSwitchAccount != null)
				{
					m_onSwitchAccount = null;
				}
				if(m_onSetAccountBind != null)
				{
					m_onSetAccountBind = null;
				}
			}
		}
		#endregion
		#region http
		/// <summary>
		/// Sends an order request built from the login's IDs plus the product, custom and param
		/// values, and calls cb with the order id and the optional server param.
		/// </summary>
		private void GetPayOrderByProduct (string strProductID,string strcustom,string strParam,Action<string, string> cb)
		{			
			
			TokenStruct tsAppid = new TokenStruct ("appid", m_strGameID);
			TokenStruct tsChannel = new TokenStruct ("channel", m_strPayChannelID);
			TokenStruct tsOpenid = new TokenStruct ("openid", m_strOpenID);
			TokenStruct tsEzOpenid = new TokenStruct ("ez_openid", m_strEZ_OpenID);
			TokenStruct tsToken = new TokenStruct ("token", m_strToken);		
			TokenStruct tsProductid = new TokenStruct ("productid", strProductID.ToString ());
			TokenStruct tsVer = new TokenStruct ("ver", m_strSDKVer);
			TokenStruct tsCustom = new TokenStruct ("custom", strcustom);
			TokenStruct tsParam = new TokenStruct ("param", strParam);
			
			
			ZendeRixTools.Instance.CleanTokenStructData ();	
			ZendeRixTools.Instance.AddTokenStruct (tsAppid);
			ZendeRixTools.Instance.AddTokenStruct (tsChannel);
			ZendeRixTools.Instance.AddTokenStruct (tsOpenid);
			ZendeRixTools.Instance.AddTokenStruct (tsEzOpenid);
			ZendeRixTools.Instance.AddTokenStruct (tsToken);
			ZendeRixTools.Instance.AddTokenStruct (tsProductid);
			ZendeRixTools.Instance.AddTokenStruct (tsVer);
			ZendeRixTools.Instance.AddTokenStruct (tsCustom);
			ZendeRixTools.Instance.AddTokenStruct (tsParam);

			
			string strPayInfo = ZendeRixTools.Instance.GetCurHttpInfoByType (HttpType.m_nCreateOrder);
			// Captured by the answer lambda; both stay empty unless the server reports success.
			string strOrder = "";
			string strServerParam = "";
         
			// A failed request ("-1") is reported here and the callback does not run. Otherwise it
			// runs with the order and server param, which stay empty when no order was created.
			// The caller detects that by the empty order id.
			ZendeRixTools.Instance.StartWWWW (strPayInfo, (PayOrder) => {
				
				if (PayOrder == "-1") {
					if (m_onPay != null) {
						Debug.LogError ("ZendeRix:服务器创建订单失败:" + PayOrder);
						TortaDorPayData info = new TortaDorPayData ();
						info.m_eErrorCode = eResultInfo.Result_Fail;
						info.m_strErrorInfo = "创建订单号失败";
						m_onPay (info);
					}
					return;

					
				} else {
					JsonData jd = LitJson.JsonMapper.ToObject (PayOrder);
					string strResult = jd ["result"].ToString ();
					if (strResult == "success") {
						strOrder = jd ["order_id"].ToString ();

						// "param" is optional in the answer, so an order without it passes an
						// empty server param.
						if (ZendeRixTools.Instance.isJsonDataContainskey (jd, "param")) {
							strServerParam = jd ["param"].ToString ();
						}
					} else {
						Debug.LogError ("ZendeRix:服务器创建订单失败:" + PayOrder);
					}
				}				


				cb (strOrder,strServerParam);
			});

		}
		#endregion
		#region 绑定账号
		
		//isBind 是否绑定
		public void SetAccountBinding (bool isBind, 
		                               Dictionary<eLoginInfo,string> DicLoginData,
		                               OnLoginBindAccount onBindAccount)
		{				
			// The mode is set before the checks, so it stays changed even when a check below
			// returns early.
			if(isBind){
				m_eHttpCallBack = HttpType.m_nBind;
			}else{
				m_eHttpCallBack = HttpType.m_unBind;
			}
			m_onSetAccountBind = onBindAccount;			
			
			if (DicLoginData.Count <= 0) {
				Debug.LogError ("ZendeRix:没有填入登录类型字段0.自动；1.QQ；2.WX；3.游客");
				return;
			}
			
			if (!DicLoginData.ContainsKey (eLoginInfo.Login_Type)) {
				Debug.LogError ("ZendeRix:没有填入登录类型字段Login_Type");
				return;
			}
			
			// Unlike Login, an auto login type is not resolved here; the type is used exactly as
			// given.
			JsonData aJsonData = new JsonData ();		
			string strJsonData = "";		
			if (DicLoginData.Count > 0) {
				foreach (eLoginInfo key in DicLoginData.Keys) {
					aJsonData [key.ToString ()] = DicLoginData [key];
				}
				
				strJsonData = aJsonData.ToJson ();		
			}


			m_strPlayerLoginType = DicLoginData [eLoginInfo.Login_Type];
			
			string strGamedataKey = ZendeRixTools.Instance.GetGameDataKeyByLoginType(m_strPlayerLoginType);
			
			GameJsonData GameData = m_DictGameJsonData.ContainsKey (strGamedataKey) ? m_DictGameJsonData [strGamedataKey] : null;
			if (GameData == null) {
				Debug.LogError ("ZendeRix:没有配置当前登录的渠道");
				return;
			}
			
			// Binding also replaces the channel IDs that later payment requests send.
			m_strGameID = GameData.m_strGameID;
			m_strPackageName = GameData.m_strPackageName;
			m_strLoginChannelID = GameData.m_strLoginChannel;
			m_strPayChannelID = GameData.m_strPayChannel;
			ZendeRixTools.Instance.m_strHttps = GameData.m_strHttps;
			
			// This reuses the bridge created by Login. Without one (no login yet, or in the editor)
			// the native login is skipped.
			if (m_BELNELIO != null)
				m_BELNELIO.Login (strJsonData);
		}
		
		/// <summary>
		/// Handles a guest id. An empty id makes iOS save a new GUID and ask for the id again, and
		/// Android ask again for the device id. A non-empty id is saved and then logged in as
		/// "1;1;id".
		/// </summary>
		private void GuestUUIDCallBack (string strUUID)
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				if (string.IsNullOrEmpty (strUUID)) { 
					string strNewUUid = System.Guid.NewGuid ().ToString ();
					m_BELNELIO.SetGuestUUID (strNewUUid);
					m_BELNELIO.GetGuestUUID ();
					return;
				}				
			}
			else if(Application.platform == RuntimePlatform.Android){
				if(string.IsNullOrEmpty(strUUID)){
					m_BELNELIO.GetGuestUUID();
					return;
				}
			}

            Debug.LogError("ZendeRix:" + strUUID);
        
			// Saving the id first lets the next guest login find it through GetGuestLoginIDByGuid.
			ZendeRixTools.Instance.SetGuestLoginIDByGuid (strUUID);
			strUUID = "1;1;" + strUUID;
			LoginCallBack (strUUID);
		}
		
		/// <summary>
		/// Logs in with the saved guest id; when none is saved, it returns without calling any
		/// callback.
		/// </summary>
		private void GuestLoginUUID ()
		{			
			string strGuestLoginID = ZendeRixTools.Instance.GetGuestLoginIDByGuid ();
			if (string.IsNullOrEmpty(strGuestLoginID)) {
				return;
			}
			strGuestLoginID = "1;1;" + strGuestLoginID;

            Debug.LogError("ZendeRix:本地保存账号==" + strGuestLoginID);
            LoginCallBack (strGuestLoginID);
		}
		
		#endregion
		
		/// <summary>
		/// Signatures for the game's callbacks; each one receives the result object that the
		/// dispatch code filled.
		/// </summary>
		public delegate void OnLoginCallBackHandler (TortaDorTokenData data); 
		public delegate void OnSwitchAccountCallBackHandler (string strAccount);
		public delegate void OnPayCallBackHandler (TortaDorPayData data); 
		public delegate void OnLoginBindAccount (BELNELIOBindAccount data);
	
	}
}
