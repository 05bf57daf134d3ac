/*
 * Result holders for login-token and account-binding requests, each carrying an eResultInfo code
 * and error text; Result_Success is 0 and Result_Fail is 1.
 */
using System.Security.Cryptography;

namespace zenderix.unity3d
{
    public enum eResultInfo
    {
        Result_Success,
        Result_Fail
    }

    public class TortaDorTokenData
    {
        public eResultInfo m_eErrorCode;
        public string m_strErrorInfo;

        public string m_strChannel;
        public string m_strOpenID;
        public string m_strTortaDorOpenID;
        public string m_strTortaDorToken;
        public string m_strTime;
        public string m_strKeyIndex;
    }

    public class BELNELIOBindAccount
    {
        public eResultInfo m_eErrorCode;
        public string m_strErrorInfo;
    }
}
