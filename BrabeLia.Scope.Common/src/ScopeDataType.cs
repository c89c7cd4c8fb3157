namespace BrabeLia.Scope.Common
{
    using System;

    /// <summary>
    /// ターゲットCPUの変数のデータ型を表す列挙です。
    /// </summary>
    public enum ScopeDataType
    {
        /// <summary>
        /// 符号付き8ビット整数。
        /// </summary>
        SByte,

        /// <summary>
        /// 符号なし8ビット整数。
        /// </summary>
        Byte,

        /// <summary>
        /// 符号付き16ビット整数。
        /// </summary>
        Int16,

        /// <summary>
        /// 符号なし16ビット整数。
        /// </summary>
        UInt16,

        /// <summary>
        /// 符号付き32ビット整数。
        /// </summary>
        Int32,

        /// <summary>
        /// 符号なし32ビット整数。
        /// </summary>
        UInt32,

        /// <summary>
        /// 単精度浮動小数点数。
        /// </summary>
        Single
    }

    /// <summary>
    /// <see cref="ScopeDataType"/> の拡張メソッドです。
    /// </summary>
    public static class ScopeDataTypeExtensions
    {
        /// <summary>
        /// 値をデータ型で表せる最も近い値に丸めます。
        /// </summary>
        /// <param name="type">データ型。</param>
        /// <param name="value">値。</param>
        /// <returns>丸めた値。</returns>
        public static Double Round(this ScopeDataType type, Double value)
        {
            // Integer types round halves away from zero and saturate at the type's limits.
            switch (type)
            {
                case ScopeDataType.SByte: return RoundInteger(value, SByte.MinValue, SByte.MaxValue);
                case ScopeDataType.Byte: return RoundInteger(value, Byte.MinValue, Byte.MaxValue);
                case ScopeDataType.Int16: return RoundInteger(value, Int16.MinValue, Int16.MaxValue);
                case ScopeDataType.UInt16: return RoundInteger(value, UInt16.MinValue, UInt16.MaxValue);
                case ScopeDataType.Int32: return RoundInteger(value, Int32.MinValue, Int32.MaxValue);
                case ScopeDataType.UInt32: return RoundInteger(value, UInt32.MinValue, UInt32.MaxValue);
                default: return (Single)value;
            }
        }

        private static Double RoundInteger(Double value, Double min, Double max)
        {
            return Math.Clamp(Math.Round(value, MidpointRounding.AwayFromZero), min, max);
        }
    }
}
