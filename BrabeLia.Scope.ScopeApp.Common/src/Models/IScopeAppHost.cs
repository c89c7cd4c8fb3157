using System;
using BrabeLia.Scope.Devices.ScopeBox;

namespace BrabeLia.Scope.ScopeApp.Common.Models
{
    /// <summary>
    /// プラグインを読み込むホスト
    /// </summary>
    /// <remarks>
    /// The program that loads the plug-ins implements this and exports it through MEF.
    /// </remarks>
    public interface IScopeAppHost
    {
        /// <summary>
        /// 計測器に接続したときに発生する
        /// </summary>
        event EventHandler Connected;

        /// <summary>
        /// 計測器から切断したときに発生する
        /// </summary>
        event EventHandler Disconnected;

        /// <summary>
        /// プロジェクトが変わったときに発生する
        /// </summary>
        event EventHandler ProjectChanged;

        /// <summary>
        /// 計測器に接続しているかどうか
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// 共通設定
        /// </summary>
        CommonSettings CommonSettings { get; }

        /// <summary>
        /// 計測器
        /// </summary>
        Scope2 ScopeBox { get; }
    }
}
