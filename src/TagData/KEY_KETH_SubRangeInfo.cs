/*
 * Sets which base types a subrange may use in this driver, and their value limits. BOOL_1BIT,
 * BOOL_8BIT and UINT are always allowed, and REAL, LREAL and TIME are always refused. Every other
 * type is passed to the base SubRangeInfo.
 */
using System;
using BradeVel.BaseClasses.EditDriver.Def;
using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.KEY_KETH.TagData
{
    public class KEY_KETH_SubRangeInfo : BradeVel.BaseClasses.EditDriver.TagData.SubRangeInfo
    {
		public KEY_KETH_SubRangeInfo(bool UseUnicode) : base(UseUnicode) { }

		/// <summary>
		/// The explicit cases override the base class answer. Only unlisted types reach the base
		/// method.
		/// </summary>
		public override bool IsSupportSubrangeBaseDataType(TypeID id)
		{
			switch(id)
			{
				case TypeID.BOOL_8BIT:
				case TypeID.BOOL_1BIT:
				case TypeID.UINT:
					{return true;}

				case TypeID.REAL:
				case TypeID.LREAL:
				case TypeID.TIME:
					{return false;}

				default:
					{break;}
			}

			return base.IsSupportSubrangeBaseDataType(id);
		}

		public override bool GetRange(TypeID id, out decimal MinLowRange, out decimal MaxHighRange)
		{
			MinLowRange = 0; MaxHighRange = 0;
			// For an unsupported type, both outputs are left at 0 and false is returned.
			if(IsSupportSubrangeBaseDataType(id) == false){ return false; }
			
			bool ret = true;
			
			switch(id)
			{
				// BOOL_1BIT is given 0..65535, a wider range than BOOL_8BIT's 0..255, and UINT is
				// given 0..4294967295.
				case TypeID.BOOL_1BIT:  MinLowRange = 0; MaxHighRange = UInt16.MaxValue; break; // 65535
				case TypeID.BOOL_8BIT:  MinLowRange = 0; MaxHighRange = Byte.MaxValue;   break; // 255
				case TypeID.UINT:       MinLowRange = 0; MaxHighRange = UInt32.MaxValue; break; // 範囲としてはUInt32の最大値です
				default: ret = base.GetRange(id, out MinLowRange, out MaxHighRange); break;
			} // end of switch

			return ret;
		}
    }
}
