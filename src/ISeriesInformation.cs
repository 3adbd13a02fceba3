/*
 * The series information of the driver: the selected series of KV PLC and the device table of that
 * series, as the tag screens ask for it.
 */
using System.Collections;

namespace BradeVel.Drivers.KEY_KETH
{
    public interface ISeriesInformation
    {
        /// <summary>
        /// 機種を設定する
        /// </summary>
        ISeriesInformation SetModel(ushort usModel);

        /// <summary>
        /// 設定されている機種を返す
        /// </summary>
        ushort GetModel();

        /// <summary>
        /// 機種のデバイス表（種別コード→デバイス名）と表示順のデバイス名を返す
        /// </summary>
        bool GetDeviceInfo(Hashtable DevTable, out string[] aDeviceNames);
    }

    /// <summary>
    /// 機種ごとのデバイス情報
    /// </summary>
    public interface DeviceInformation
    {
        bool GetDeviceInfo(Hashtable DevTable, out string[] aDeviceNames);
    }
}
