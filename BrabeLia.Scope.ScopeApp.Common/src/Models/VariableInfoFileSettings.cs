/*
 * Where the variable-info file is saved and its timestamp, both marked as XML attributes.
 */
using System;
using System.Xml.Serialization;

namespace BrabeLia.Scope.ScopeApp.Common.Models
{
    /// <summary>
    /// 変数情報ファイル設定
    /// </summary>
    [Serializable]
    public class VariableInfoFileSettings
    {
        /// <summary>
        /// 変数情報ファイルの保存先
        /// </summary>
        [XmlAttribute]
        public string Path
        {
            get;
            set;
        }

        /// <summary>
        /// 変数情報のタイムスタンプ
        /// </summary>
        [XmlAttribute]
        public DateTime Timestamp
        {
            get;
            set;
        }

        public VariableInfoFileSettings()
        {
            // Path starts empty, not null; Timestamp keeps default(DateTime), which is
            // DateTime.MinValue.
            Path = string.Empty;
        }
    }
}
