/*
 * Provides the driver's series information as a lazily created singleton. It stores the selected
 * PLC series and, for series that have one, fills a device table. SetModel should be called before
 * GetModel or GetDeviceInfo. Because the instance is shared, the last SetModel call decides the
 * series for every caller.
 */
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.Util;
using System.Collections;

namespace BradeVel.Drivers.KEY_KETH
{
    public class KEY_KETHSeries : ISeriesInformation
    {
        public enum PLC_SERIES :
            ushort
        {
            PLC_KEY_KV700_1000 = 0,
            PLC_KEY_KV3000_5000,
            PLC_KEY_KVNano,
            PLC_KEY_KVX300_500,
            PLC_UNKNOWN,
        }

        static private KEY_KETHSeries m_pInstance = null;    // シン

        protected PLC_SERIES _Series;

        private KEY_KETHSeries()
        {
        }

        static public KEY_KETHSeries Instance
        {
            get
            {
                if (m_pInstance == null)
                {
                    m_pInstance = new KEY_KETHSeries();
                }

                return m_pInstance;
            }
        }
        #region ISeriesInformation メンバ
        public PLC_SERIES Series
        {
            get
            {
                return _Series;
            }
        }
        public ISeriesInformation SetModel(ushort usModel)
        {
            // Only the low four bits are kept, so 0x13 becomes 3, PLC_KEY_KVX300_500. Values 4 to
            // 15 pass through, 4 being PLC_UNKNOWN and the rest unnamed.
            _Series = (PLC_SERIES)(usModel & 0x0f); //DriverProperty.csで、カテゴリを抜いて渡すようになります。
            return this;
        }     
        public ushort GetModel()
        {
            return (ushort)_Series;
        }
        public bool GetDeviceInfo(Hashtable DevTable, out string[] aDeviceNames)
        {
            aDeviceNames = null;
            DeviceInformation devinfo;

            // Only KV3000_5000 and KVX300_500 have a device table, both filled by the same class.
            // Other series return false and leave aDeviceNames null.
            switch (_Series)
            {
                case PLC_SERIES.PLC_KEY_KV3000_5000:
                case PLC_SERIES.PLC_KEY_KVX300_500:
                    devinfo = new KV_3000_5000();
                    break;
                default:
                    return false;
            }
            return devinfo.GetDeviceInfo(DevTable, out aDeviceNames);
        }
        #endregion

        private class KV_3000_5000 : DeviceInformation
        {
            public bool GetDeviceInfo(Hashtable DevTable, out string[] aDeviceNames)
            {
                // The names array fixes the display order, while DevTable is keyed by type code,
                // using the same codes DeviceControl uses for these prefixes. Existing entries
                // under these codes are overwritten.
                aDeviceNames = new string[] {"R", "MR", "LR", "B", "CR", "DM", "EM", "FM", "W", "ZF"
                                                , "TM", "T", "C", "CM"};
                DevTable[128] = "R";
                DevTable[130] = "MR";
                DevTable[132] = "LR";
                DevTable[139] = "B";
                DevTable[138] = "CR";
                DevTable[0] = "DM";
                DevTable[16] = "EM";
                DevTable[17] = "FM";
                DevTable[19] = "W";
                DevTable[18] = "ZF";
                DevTable[1] = "TM";
                DevTable[224] = "T";
                DevTable[225] = "C";
                DevTable[2] = "CM";

                return true;
            }
        }
    }
}
