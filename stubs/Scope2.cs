// Stand-in for the ScopeBox device: no device is attached here, so Scope2 keeps the target's
// data area in memory and writes values into it as the device would write the target CPU's RAM.
namespace BrabeLia.Scope.Devices.ScopeBox
{
    using System;
    using BrabeLia.Scope.Common;

    /// <summary>
    /// 計測器 ScopeBox の代わりです。ターゲットのデータ領域をメモリに持ちます。
    /// </summary>
    public class Scope2
    {
        /// <summary>
        /// ターゲットCPUのデータ領域。
        /// </summary>
        private readonly Byte[] memory;

        /// <summary>
        /// Scope2 クラスのインスタンスを生成します。
        /// </summary>
        /// <param name="dataLength">CPUのデータ領域の長さ（<see cref="CpuInfo.DataLength"/>）。</param>
        public Scope2(Int32 dataLength)
        {
            memory = new Byte[dataLength];
        }

        /// <summary>
        /// 値をデータ型のリトルエンディアンのバイト列としてアドレスに書き込みます。
        /// </summary>
        /// <param name="address">変数のアドレス。</param>
        /// <param name="value">値。</param>
        /// <param name="type">変数のデータ型。</param>
        public void WriteValue(Int32 address, Double value, ScopeDataType type)
        {
            Byte[] bytes;
            switch (type)
            {
                case ScopeDataType.SByte: bytes = new[] { unchecked((Byte)(SByte)value) }; break;
                case ScopeDataType.Byte: bytes = new[] { (Byte)value }; break;
                case ScopeDataType.Int16: bytes = BitConverter.GetBytes((Int16)value); break;
                case ScopeDataType.UInt16: bytes = BitConverter.GetBytes((UInt16)value); break;
                case ScopeDataType.Int32: bytes = BitConverter.GetBytes((Int32)value); break;
                case ScopeDataType.UInt32: bytes = BitConverter.GetBytes((UInt32)value); break;
                default: bytes = BitConverter.GetBytes((Single)value); break;
            }
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            if (address < 0 || address > memory.Length - bytes.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(address), String.Format("Address 0x{0:X} with {1} bytes is outside the data area of {2} bytes.", address, bytes.Length, memory.Length));
            }
            bytes.CopyTo(memory, address);
        }
    }
}
