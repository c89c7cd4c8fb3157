namespace BrabeLia.Scope.Devices.ScopeBox
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// トリガーのモードを表す列挙です。
    /// </summary>
    public enum TriggerMode
    {
        /// <summary>
        /// シングルショットトリガー。
        /// </summary>
        Single,

        /// <summary>
        /// 通常トリガー。
        /// </summary>
        Normal,

        /// <summary>
        /// 自動トリガー。
        /// </summary>
        Auto
    }

    /// <summary>
    /// トリガーエッジを表す列挙です。
    /// </summary>
    public enum TriggerEdge
    {
        /// <summary>
        /// 立ち上がりエッジ。
        /// </summary>
        Rise,

        /// <summary>
        /// 立ち下がりエッジ。
        /// </summary>
        Fall,

        /// <summary>
        /// 立ち上がりまたは立ち下がり。
        /// </summary>
        Both
    }

    /// <summary>
    /// サンプリングロジックのステータスを表す列挙です。
    /// </summary>
    public enum ScopeStatus
    {
        /// <summary>
        /// 停止中。
        /// </summary>
        Stop,

        /// <summary>
        /// プリトリガー取得中。
        /// </summary>
        PreTrigger,

        /// <summary>
        /// トリガー待ち。
        /// </summary>
        WaitingTrigger,

        /// <summary>
        /// ポストトリガー取得中。
        /// </summary>
        PostTrigger
    }

    /// <summary>
    /// 計測器の情報です。
    /// </summary>
    [Serializable]
    public class ScopeInfo
    {
        /// <summary>
        /// 計測器名を取得します。
        /// </summary>
        public String ScopeName { get; internal set; }

        /// <summary>
        /// 計測器の実行ソフトのマイナーバージョン番号を取得します。
        /// </summary>
        public Int32 SoftwareMinorVersion { get; internal set; }

        /// <summary>
        /// 計測器の実行ソフトのメジャーバージョン番号を取得します。
        /// </summary>
        public Int32 SoftwareMajorVersion { get; internal set; }

        /// <summary>
        /// 計測器のハードウェアバージョン番号を取得します。
        /// </summary>
        public Int32 HardwareVersion { get; internal set; }

        /// <summary>
        /// 計測器のハードウェアモデル番号を取得します。
        /// </summary>
        public Int32 HardwareModelNumber { get; internal set; }

        /// <summary>
        /// ウォッチ波形の最大チャネル数を取得します。
        /// </summary>
        public Int32 MaxWachChannelCount { get; internal set; }

        /// <summary>
        /// サンプリング波形の最大チャネル数を取得します。
        /// </summary>
        public Int32 MaxWaveChannelCount { get; internal set; }

        /// <summary>
        /// サンプリング周期の最小値（単位は[10us]）を取得します。
        /// </summary>
        public Int32 MinWaveSamplingTime10us { get; internal set; }

        /// <summary>
        /// サンプリング周期の最大値（単位は[10us]）を取得します。
        /// </summary>
        public Int32 MaxWaveSamplingTime10us { get; internal set; }

        /// <summary>
        /// サンプリング波形の最大記録点数を取得します。
        /// </summary>
        public Int32 MaxWaveRecordLength { get; internal set; }

        /// <summary>
        /// ScopeInfo クラスのインスタンスを生成します。
        /// </summary>
        public ScopeInfo()
        {
            // The name starts as an empty string rather than null, so the summary in ToString
            // prints an empty name instead of failing or printing nothing.
            ScopeName = String.Empty;
        }

        /// <summary>
        /// この <see cref="ScopeInfo"/> の文字列表現を返します。
        /// </summary>
        /// <returns>
        /// この <see cref="ScopeInfo"/> の文字列表現。
        /// </returns>
        public override String ToString()
        {
            // The major number comes before the minor one, so major 2 and minor 5 print as
            // "Ver.2.5"; the hardware model and version print as separate fields.
            return String.Format("Scope: {0}, Hardware: Model {1} Ver.{2}, Software: Ver.{3}.{4}", ScopeName, HardwareModelNumber, HardwareVersion, SoftwareMajorVersion, SoftwareMinorVersion);
        }
    }

    /// <summary>
    /// CPU の情報です。
    /// </summary>
    [Serializable]
    public class CpuInfo
    {
        /// <summary>
        /// One shared zero-length array backs both type lists of every instance; a zero-length
        /// array has no elements to change, so sharing it cannot leak a change from one instance
        /// into another.
        /// </summary>
        private static readonly Common.ScopeDataType[] emptyDataTypes = new Common.ScopeDataType[0];

        /// <summary>
        /// CPU名を取得します。
        /// </summary>
        public String CpuName { get; internal set; }

        /// <summary>
        /// SL2の関数ライブラリのマイナーバージョン番号を取得します。
        /// </summary>
        public Int32 LibraryMinorVersion { get; internal set; }

        /// <summary>
        /// SL2の関数ライブラリのメジャーバージョン番号を取得します。
        /// </summary>
        public Int32 LibraryMajorVersion { get; internal set; }

        /// <summary>
        /// 計測器でサポートされているウォッチデータ型の一覧を取得します。
        /// </summary>
        public IEnumerable<Common.ScopeDataType> SupportedWatchDataTypes { get; internal set; }

        /// <summary>
        /// 計測器でサポートされているサンプリングデータ型の一覧を取得します。
        /// </summary>
        public IEnumerable<Common.ScopeDataType> SupportedWaveDataTypes { get; internal set; }

        /// <summary>
        /// CPUのデータ領域を取得します。
        /// </summary>
        public Int32 DataLength { get; internal set; }

        /// <summary>
        /// CpuInfo クラスのインスタンスを生成します。
        /// </summary>
        public CpuInfo()
        {
            // The name starts as an empty string so ToString and callers never see null before the
            // name is set.
            CpuName = String.Empty;
            // Both lists start empty rather than null, so callers can enumerate them on a fresh
            // instance, such as before the internal setters have filled them in.
            SupportedWatchDataTypes = emptyDataTypes;
            SupportedWaveDataTypes = emptyDataTypes;
        }

        /// <summary>
        /// この <see cref="CpuInfo"/> の文字列表現を返します。
        /// </summary>
        /// <returns>
        /// この <see cref="CpuInfo"/> の文字列表現。
        /// </returns>
        public override String ToString()
        {
            // Only the name and library version appear in the summary; the supported type lists
            // and the data length are left out.
            return String.Format("CPU: {0}, Library: Ver.{1}.{2}", CpuName, LibraryMajorVersion, LibraryMinorVersion);
        }
    }
}
