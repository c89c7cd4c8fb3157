/*
 * Holds the shared settings: communication settings, variable-info file settings and the list of
 * registered variable infos, each given a fresh default by the constructor. EmptyVariableInfo is
 * one static instance, neither readable nor writable, shared by every variable without info.
 */
using System;
using System.Collections.Generic;
using BrabeLia.Scope.Common;

namespace BrabeLia.Scope.ScopeApp.Common.Models
{
    /// <summary>
    /// 共通設定
    /// </summary>
    [Serializable]
    public class CommonSettings
    {
        /// <summary>
        /// 変数情報のない変数のための空の変数情報
        /// </summary>
        public static readonly ScopeExtendedVariableInfo EmptyVariableInfo = new ScopeExtendedVariableInfo() { Readable = false, Writable = false };

        /// <summary>
        /// Plain backing fields whose setters accept null, so the constructor's defaults can be
        /// replaced later.
        /// </summary>
        private CommunicationSettings communication;
        private VariableInfoFileSettings variableInfoFile;

        /// <summary>
        /// 通信設定
        /// </summary>
        public CommunicationSettings Communication
        {
            get { return communication; }
            set { communication = value; }
        }

        /// <summary>
        /// 変数情報ファイル設定
        /// </summary>
        public VariableInfoFileSettings VariableInfoFile
        {
            get { return variableInfoFile; }
            set { variableInfoFile = value; }
        }

        public CommonSettings()
        {
            Communication = new CommunicationSettings();
            VariableInfoFile = new VariableInfoFileSettings();
            // Starts empty rather than null.
            VariableInfos = new List<ScopeExtendedVariableInfo>();
        }

        /// <summary>
        /// 登録されている変数情報のリスト
        /// </summary>
        public List<ScopeExtendedVariableInfo> VariableInfos { get; set; }
    }
}
