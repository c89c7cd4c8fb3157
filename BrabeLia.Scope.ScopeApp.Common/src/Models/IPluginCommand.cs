using System.Windows.Input;

namespace BrabeLia.Scope.ScopeApp.Common.Models
{
    /// <summary>
    /// ホストのメニューに並ぶプラグインのコマンド
    /// </summary>
    public interface IPluginCommand
    {
        /// <summary>
        /// 表示名
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// 実行するコマンド
        /// </summary>
        ICommand Command { get; }
    }
}
