namespace BrabeLia.Scope.Common
{
    using System;

    /// <summary>
    /// ターゲットCPUの変数の情報です。
    /// </summary>
    [Serializable]
    public class ScopeExtendedVariableInfo
    {
        /// <summary>
        /// 読み出し可能かどうかを取得または設定します。
        /// </summary>
        public Boolean Readable { get; set; }

        /// <summary>
        /// 書き込み可能かどうかを取得または設定します。
        /// </summary>
        public Boolean Writable { get; set; }

        /// <summary>
        /// 変数名を取得または設定します。
        /// </summary>
        public String ActualName { get; set; }

        /// <summary>
        /// 表示値から変数値への倍率を取得または設定します。
        /// </summary>
        public Double Scale { get; set; }

        /// <summary>
        /// 変数のデータ型を取得または設定します。
        /// </summary>
        public ScopeDataType ActualType { get; set; }

        /// <summary>
        /// 変数のアドレスを取得または設定します。
        /// </summary>
        public Int32 Address { get; set; }

        /// <summary>
        /// ScopeExtendedVariableInfo クラスのインスタンスを生成します。
        /// </summary>
        public ScopeExtendedVariableInfo()
        {
            ActualName = String.Empty;
            Scale = 1;
        }
    }
}
