/*
 * Result of an order request: the result code, error text and order ID.
 */
namespace zenderix.unity3d
{
    public class TortaDorPayData
    {
        public eResultInfo m_eErrorCode;
        public string m_strErrorInfo;
        public string m_strOrderID;
    }

}
