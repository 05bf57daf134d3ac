/*
 * One channel entry read from GameData.cf by GetCurPackageInfo, which keys it by m_strSDKType.
 */
using UnityEngine;

namespace zenderix.unity3d
{
    class GameJsonData
    {
        public string m_strGameID;
        public string m_strSDKType;
        public string m_strPackageName;
        public string m_strHttps;
        public string m_strLoginChannel;
        public string m_strPayChannel;
    }
}
