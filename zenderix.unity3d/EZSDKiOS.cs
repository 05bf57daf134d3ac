/*
 * Forwards login, restore, payment, payment confirmation and guest-ID calls to native iOS
 * functions, after pulling the one field each needs out of the caller's JSON. Every native
 * function returns void, so none of these calls hands a result back to its caller. Logout, role
 * creation, level-up and enter or exit game do nothing on this platform.
 */
using UnityEngine;
using LitJson;
using System.Runtime.InteropServices;



namespace zenderix.unity3d
{
    class EZSDKiOS : BELNELIO
    {
        /// <summary>
        /// "__Internal" binds to functions linked statically into the iOS app binary rather than to
        /// a separate library.
        /// </summary>
        [DllImport("__Internal")]
        static extern void _Login(string strLogin);

        [DllImport("__Internal")]
        static extern void _Restore();

        [DllImport("__Internal")]
        static extern void _Pay(string strProductID);

        [DllImport("__Internal")]
        static extern void _PayFinishSuc(string strProductID, string strSerialnumber);

        [DllImport("__Internal")]
        static extern void _GetGuestUUID();

        [DllImport("__Internal")]
        static extern void _SetGuestUUID(string strUUID);


        public EZSDKiOS(string strPackageName)
        {
            InitSDK(strPackageName);
        }


        public override void InitSDK(string strPackageName)
        {

        }

        public override void Login(string strLogin = "")
        {
            // The string must be a JSON object with a Login_Type key, such as {"Login_Type":"3"};
            // only that value, here the guest code, reaches native code.
            JsonData json = JsonMapper.ToObject(strLogin);
            string strChannel = json[eLoginInfo.Login_Type.ToString()].ToString();

            _Login(strChannel);
        }

        public override void Restore()
        {
            _Restore();
        }

        public override void Pay(string strOrder, string strJson, string strCustom, string strParam, string strServerParam = "")
        {
            // Only ProductID is read from strJson, and strOrder, strCustom and strParam are not
            // passed on.
            JsonData json = JsonMapper.ToObject(strJson);
            string strProductID = json[ePayInfo.ProductID.ToString()].ToString();
            _Pay(strProductID);
        }

        public override void PayFinishSuc(string strProductID, string strSerialnumber)
        {
            _PayFinishSuc(strProductID, strSerialnumber);
        }

        public override void Logout()
        {

        }

        public override void CreatRole(string strJson)
        {

        }

        public override void EnterGame(string strJson)
        {

        }

        public override void GameUpdeteLevel(string strJson)
        {

        }

        public override void ExitGame()
        {

        }

        public override void GetGuestUUID()
        {
            _GetGuestUUID();
        }

        public override void SetGuestUUID(string strUUID)
        {
            _SetGuestUUID(strUUID);
        }
    }
}
