/*
 * Communication settings marked as XML attributes; holds the scope clock.
 */
using System;
using System.Xml.Serialization;

namespace BrabeLia.Scope.ScopeApp.Common.Models
{
    /// <summary>
    /// 通信設定
    /// </summary>
    [Serializable]
    public class CommunicationSettings
    {
        /// <summary>
        /// スコープのクロック [Hz]
        /// </summary>
        [XmlAttribute]
        public int ScopeBaseClock { get; set; }

        public CommunicationSettings()
        {
            // 8000000 Hz is 8 MHz until set otherwise.
            ScopeBaseClock = 8000000;
        }
    }
}
