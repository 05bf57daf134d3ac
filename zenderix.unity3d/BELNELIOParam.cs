/*
 * Defines the JSON key names the platform wrappers read and the string codes for each login type.
 * Enum members are turned into JSON keys with ToString(), so renaming a member changes the key
 * expected in the caller's JSON.
 */
using UnityEngine;
using LitJson;

namespace zenderix.unity3d
{
    public enum eLoginInfo
    {
        Login_Type
    }

    public enum ePayInfo
    {
        GameName,
        OpenID,
        MoneyAmount,
        RoleID,
        RoleName,
        RoleLev,
        ServerID,
        ZoneID,
        PartyName,
        Balance,
        ProductName,
        ProductID,
        TableProductID,
        ProductNum,
        CallBackUrl,
        VipLev
    }

    public enum eExtInfo
    {
        GameName,
        OpenID,
        RoleID,
        RoleName,
        ServerID,
        ZoneID,
        ZoneName,
        Balance,
        VipLev,
        PartyName,
        CreatRoleTimes
    }

    public class BELNELIOParam
    {
        /// <summary>
        /// Login codes are compared as strings; GetGameDataKeyByLoginType maps only the Google,
        /// Facebook, GameCenter and guest codes to their own config keys.
        /// </summary>
        public static string m_strLoginAuto = "0";
        public static string m_strLoginQQ = "1";
        public static string m_strLoginWx = "2";
        public static string m_strLoginGuest = "3";
        public static string m_strLoginFaceBook = "4";
        public static string m_strLoginGameCenter = "5";
        public static string m_strLoginGoogle = "6";
        public static string m_strOverSeaAuto = "7";
    }
}
