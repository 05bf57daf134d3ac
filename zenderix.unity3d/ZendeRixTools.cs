/*
 * Shared helper singleton for the SDK that lives on a persistent GameObject. It runs HTTP requests
 * as coroutines with a ten-second limit, reads the GameData.cf channel config from
 * StreamingAssets, and builds server URLs. URL building depends on shared state: callers set
 * m_strHttps, add parameters with AddTokenStruct, then call GetCurHttpInfoByType. Only
 * CleanTokenStructData empties the parameter list, so it must run between requests. Guest IDs and
 * the last login type are kept in PlayerPrefs, and a missing guest ID is created from Android
 * device identifiers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Text;
using System;
using System.IO;
using System.Security.Cryptography;


namespace zenderix.unity3d
{
    /// <summary>
    /// One query parameter; GetParams yields "&amp;name=escapedValue", so name "uid" with value
    /// "a&amp;b" gives "&amp;uid=a%26b".
    /// </summary>
    class TokenStruct
    {
        public string m_strName = "";
        public string m_strValue = "";

        public TokenStruct(string strName, string strValue)
        {
            m_strName = strName;
            m_strValue = strValue;
        }

        public string GetParams()
        {
            return string.Format("&{0}={1}", m_strName, WWW.EscapeURL(m_strValue));
        }
    }

    class ZendeRixTools : MonoBehaviour
    {
        static ZendeRixTools _Instance = null;
        static GameObject m_objGameObject = null;
        /// <summary>
        /// Parameters collected for the next URL, kept in insertion order.
        /// </summary>
        List<TokenStruct> m_listTokenData = new List<TokenStruct>();
        public string m_strHttps = "";
        const string m_strCallBack = "ZendeRixRoot";

        public static ZendeRixTools Instance
        {
            get
            {
                // Created lazily on first use under the name "ZendeRixRoot" and kept across scene
                // loads.
                if (_Instance == null)
                {
                    m_objGameObject = new GameObject();
                    m_objGameObject.name = m_strCallBack;
                    _Instance = m_objGameObject.AddComponent<ZendeRixTools>();
                    DontDestroyOnLoad(m_objGameObject);
                }
                return _Instance;
            }
        }

        public GameObject GetGameobjectRoot()
        {
            return m_objGameObject;
        }

        /// <summary>
        /// Waits up to 10 seconds of real time, polling about once a frame, then calls cb with the
        /// response text on success, or "-1" on timeout or any error. Passing a form sends a POST,
        /// but StartWWWW never passes one.
        /// </summary>
        IEnumerator WWWCoroutine(string strUrl, ReadWWW cb, WWWForm form = null)
        {
            // realtimeSinceStartup ignores Time.timeScale, so the limit still runs while the game
            // is paused.
            float t = Time.realtimeSinceStartup;
            WWW www = null;
            if (form == null)
            {
                www = new WWW(strUrl);
            }
            else
            {
                www = new WWW(strUrl, form);
            }

            while (!www.isDone && Time.realtimeSinceStartup - t < 10.0f)
                yield return new WaitForSeconds(Time.deltaTime);
            // The elapsed time is tested here rather than isDone, so a request that finished only
            // after 10 s still reports "-1".
            if (Time.realtimeSinceStartup - t >= 10.0f)
            {
                cb("-1");
            }
            else
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    cb(www.text);
                }
                else
                {
                    cb("-1");
                }
            }
            www.Dispose();
        }

        /// <summary>
        /// With a null callback no request is started at all.
        /// </summary>
        public void StartWWWW(string strUrl, ReadWWW cb)
        {
            if (cb == null)
            {
                return;
            }
            StartCoroutine(WWWCoroutine(strUrl, cb));
        }

        /// <summary>
        /// Expects a top-level "BELNELIO" array and returns its entries keyed by their "type"
        /// field; an entry that lacks any of the six required keys is logged and skipped. A missing
        /// file gives an empty dictionary. For example, an entry with "type":"google" is stored
        /// under "google", which is the key GetGameDataKeyByLoginType returns for code "6". Two
        /// entries with the same type make Dictionary.Add throw.
        /// </summary>
        public Dictionary<string, GameJsonData> GetCurPackageInfo()
        {
            Dictionary<string, GameJsonData> dict = new Dictionary<string, GameJsonData>();
            string path = Application.streamingAssetsPath + "/GameData.cf";

            byte[] _byte = ReadFile(path);
            if (_byte == null)
            {
                Debug.LogError("没有读取到渠道的配置信息");
                return dict;
            }
 
            JsonData jsonData = JsonMapper.ToObject(Encoding.UTF8.GetString(_byte))["BELNELIO"];
            for (int i = 0; i < jsonData.Count; i++)
            {
                if (isJsonDataContainskey(jsonData[i], "GameID") && isJsonDataContainskey(jsonData[i], "PackageName") && isJsonDataContainskey(jsonData[i], "LoginChannelID") && isJsonDataContainskey(jsonData[i], "PayChannelID") && isJsonDataContainskey(jsonData[i], "Https") && isJsonDataContainskey(jsonData[i], "type"))
                {
                    GameJsonData jdata = new GameJsonData();
                    jdata.m_strGameID = jsonData[i]["GameID"].ToString();
                    jdata.m_strPackageName = jsonData[i]["PackageName"].ToString();
                    jdata.m_strHttps = jsonData[i]["Https"].ToString();
                    jdata.m_strLoginChannel = jsonData[i]["LoginChannelID"].ToString();
                    jdata.m_strPayChannel = jsonData[i]["PayChannelID"].ToString();
                    jdata.m_strSDKType = jsonData[i]["type"].ToString();
                    dict.Add(jdata.m_strSDKType, jdata);
                }
                else
                {
                    Debug.LogError("渠道的配置信息不正确");
                    continue;
                }
            }
            return dict;
        }

        /// <summary>
        /// Examples: "6" gives "google", "4" gives "facebook". Codes "0", "1", "2" and "7", and any
        /// unknown value including null, fall back to "guest".
        /// </summary>
        public string GetGameDataKeyByLoginType(string strLoginType)
        {
            string key = "";
            if (strLoginType == BELNELIOParam.m_strLoginGoogle)
            {
                key = "google";
            }
            else if (strLoginType == BELNELIOParam.m_strLoginFaceBook)
            {
                key = "facebook";
            }
            else if (strLoginType == BELNELIOParam.m_strLoginGameCenter)
            {
                key = "gamecenter";
            }
            else if (strLoginType == BELNELIOParam.m_strLoginGuest)
            {
                key = "guest";
            }
            else
            {
                key = "guest";
            }
            return key;
        }

        /// <summary>
        /// Returns the whole file as bytes, or null if it is missing or can't be read. On Android,
        /// StreamingAssets sit inside the APK, where System.IO can't open them, so the file is read
        /// through WWW and the File.Exists check is bypassed.
        /// </summary>
        public byte[] ReadFile(string strPath)
        {
            byte[] readByte = null;
            if (System.IO.File.Exists(strPath) || Application.platform == RuntimePlatform.Android)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    WWW _www = new WWW(strPath);
                    // The method is synchronous and can't yield, so this loop blocks the calling
                    // thread until the read finishes.
                    while (true)
                    {
                        if (_www.isDone)
                        {
                            break;
                        }
                    }
                    if (string.IsNullOrEmpty(_www.error))
                    {
                        readByte = _www.bytes;
                    }
                    _www.Dispose();
                }
                else
                {
                    using (Stream fileStream = System.IO.File.OpenRead(strPath))
                    {
                        readByte = new byte[fileStream.Length];
                        fileStream.Read(readByte, 0, readByte.Length);
                        fileStream.Close();
                        fileStream.Dispose();
                    }
                }
            }

            return readByte;
        }

        /// <summary>  
        /// 动态添加不存在Component  
        /// </summary>  
        public T GetOrAddComponent<T>(GameObject gb) where T : Component
        {
            T t = gb.GetComponent<T>();
            if (t == null)
            {
                t = gb.AddComponent<T>();
            }
            return t;
        }

        public void CleanTokenStructData()
        {
            if (m_listTokenData.Count > 0)
            {
                m_listTokenData.Clear();
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so a caller's changes affect the next URL that is
        /// built.
        /// </summary>
        public List<TokenStruct> GetCurTokenDataList()
        {
            return m_listTokenData;
        }

        /// <summary>
        /// Builds the base, then the path, then "?", then each parameter with a non-empty value in
        /// insertion order. For example, base "B" with uid=7 gives "B/login?&amp;uid=7", where the
        /// "&amp;" comes from GetParams. A value outside the five types leaves the base and path
        /// empty.
        /// </summary>
        public string GetCurHttpInfoByType(HttpType type)
        {
            string text = "";

            if (type == HttpType.m_nLogin)
            {
                text = m_strHttps + "/login" + "?";
            }
            else if (type == HttpType.m_nCreateOrder)
            {
                text = m_strHttps + "/pay/create_order" + "?";
            }
            else if (type == HttpType.m_nPayInfo)
            {
                text = m_strHttps + "/pay/verify" + "?";
            }
            else if (type == HttpType.m_nBind)
            {
                text = m_strHttps + "/bind" + "?";
            }
            else if (type == HttpType.m_unBind)
            {
                text = m_strHttps + "/unbind" + "?";
            }

            List<TokenStruct> tokenList = GetCurTokenDataList();
            for (int i = 0; i < tokenList.Count; i++)
            {
                TokenStruct tokenData = tokenList[i];
                if (!string.IsNullOrEmpty(tokenData.m_strValue))
                {
                    text += tokenData.GetParams();
                }
            }

            // Only the text up to "?" is logged, so parameter values don't appear in the log;
            // without a "?", IndexOf returns -1 and an empty string is logged.
            Debug.Log("Http==" + text.Substring(0, text.IndexOf('?') + 1));
            return text;
        }

        public void AddTokenStruct(TokenStruct info)
        {
            m_listTokenData.Add(info);
        }

        /// <summary>
        /// True only for a JSON object holding the key; null, arrays and scalars give false. The
        /// cast works because LitJson's JsonData implements IDictionary.
        /// </summary>
        public bool isJsonDataContainskey(JsonData info, string key)
        {
            if (info == null)
            {
                return false;
            }

            if (!info.IsObject)
            {
                return false;
            }
            IDictionary dict = info as IDictionary;
            if (dict == null)
            {
                return false;
            }
            return dict.Contains(key);
        }

        /// <summary>
        /// Returns the stored guest ID, creating and saving one on first use, so later calls return
        /// the same value until SetGuestLoginIDByGuid replaces it. The key string must stay
        /// unchanged, or IDs saved earlier are no longer found.
        /// </summary>
        public string GetGuestLoginIDByGuid()
        {
            string strUUID = PlayerPrefs.GetString("BELNELIO_GusetID");
            Debug.LogError("ZendeRix:本地保存账号==" + strUUID);
            if (string.IsNullOrEmpty(strUUID))
            {
                strUUID = GetAndroidGuestID();
                SetGuestLoginIDByGuid(strUUID);
            }
            return strUUID;
        }

        public void SetGuestLoginIDByGuid(string strUUID)
        {
            PlayerPrefs.SetString("BELNELIO_GusetID", strUUID);
        }

        public void SetPlayerLoginType(string strType)
        {
            PlayerPrefs.SetString("BELNELIO_LoginType", strType);
        }

        public string GetPlayerLoginType()
        {
            return PlayerPrefs.GetString("BELNELIO_LoginType");
        }

        /// <summary>
        /// Returns the 32-character lowercase hex MD5 of the text's bytes in Encoding.Default, with
        /// "x2" padding each byte so that 10 becomes "0a"; empty input returns "".
        /// </summary>
        public string GetMD5Hash(string strInput)
        {
            if (strInput == "")
            {
                return "";
            }

            MD5 md5Hash = new MD5CryptoServiceProvider();

            byte[] data = md5Hash.ComputeHash(System.Text.Encoding.Default.GetBytes(strInput));

            StringBuilder sBuilder = new StringBuilder();

            for (int i = 0; i < data.Length; i++) sBuilder.Append(data[i].ToString("x2"));

            return sBuilder.ToString();
        }

        /// <summary>
        /// Builds a device identifier through Android Java calls: ANDROID_ID from Settings.Secure,
        /// or, if that is empty, the wlan0 MAC address with its colons removed. Failed reads are
        /// caught and skipped silently.
        /// </summary>
        public string GetAndroidGuestID()
        {
            string newUserId = "";

            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass contextClass = new AndroidJavaClass("android.content.Context");
            string Context_TELEPHONY_SERVICE = contextClass.GetStatic<string>("TELEPHONY_SERVICE");
            AndroidJavaObject phony = currentActivity.Call<AndroidJavaObject>("getSystemService", Context_TELEPHONY_SERVICE);
            try
            {
                newUserId = phony.Call<string>("getDeviceId");
            }
            catch (Exception)
            {
            }

            AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
            string ANDROID_ID = secure.GetStatic<string>("ANDROID_ID");
            AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
            // The ANDROID_ID lookup uses the activity's ContentResolver, and its result sets
            // newUserId whatever was read above.
            newUserId = secure.CallStatic<string>("getString", contentResolver, ANDROID_ID);
            if (string.IsNullOrEmpty(newUserId))
            {
                string mac = "00000000000000000000000000000000";
                try
                {
                    StreamReader sr = new System.IO.StreamReader("/sys/class/net/wlan0/address");
                    mac = sr.ReadLine();
                    sr.Close();
                }
                catch (Exception)
                {
                }
                // If the MAC file can't be read, the default string is kept; otherwise
                // "aa:bb:cc:dd:ee:ff" becomes "aabbccddeeff".
                newUserId = mac.Replace(":", "");
            }
            return newUserId;
        }

        /// <summary>
        /// Callback for StartWWWW: receives the response text, or "-1" on timeout or error.
        /// </summary>
        public delegate void ReadWWW(string strText);
    }
}
