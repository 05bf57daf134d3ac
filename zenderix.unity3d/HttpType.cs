/*
 * Selects the server path that GetCurHttpInfoByType adds; values start at 1.
 */
namespace zenderix.unity3d
{
    enum HttpType
    {
        m_nLogin = 1,
        m_nCreateOrder,
        m_nPayInfo,
        m_nBind,
        m_unBind
    }
}
