/*
 * Data type rules for this driver, and the factory for its sub-type objects. Only BOOL, DINT,
 * UINT, REAL, INT, UDINT and LREAL are accepted as basic types, and only STRING and ARRAY as
 * user-defined bases. The helper overrides make the base TagDataType create this driver's array,
 * structure, subrange, type and tag classes, so their IsValid rules apply.
 */
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.Def;

namespace BradeVel.Drivers.KEY_KETH.TagData
{
    public class KEY_KETH_TagDataType : BradeVel.BaseClasses.EditDriver.TagData.TagDataType
	{
		public KEY_KETH_TagDataType(bool UseUnicode) : base(UseUnicode) {}

		public override uint GetMaxDataSize4String()               { return 2040;         } // 255バイトの文字列の入った要素数8の配列か構造体に対応

		/// <summary>
		/// MaxNameLength is ignored. The limit is always 255, checked as a data type name.
		/// </summary>
		public override bool IsValidName(string strName, int MaxNameLength)  { return KEY_KETH_TAG_Def.IsValidIECNames(strName, 255, KEY_KETH_TAG_Def.TagNameTypes.NAME_DATATYPE, IsUseUnicodeString); }
		protected override bool IsSupportBasicDataType(string typename)
		{
			// Matching is exact and case-sensitive. Names listed under the false cases give the
			// same result as any unknown name.
			switch(typename)
			{
				case "BOOL":
				case "DINT":
				case "UINT":
				case "REAL":
				case "INT":
				case "UDINT":
				case "LREAL":
					{return true;}

				case "USINT":
				case "DWORD":
				case "LWORD":
				case "BOOL1":
				case "BOOL8":
				case "ULINT":
				case "LTIME":
				case "TIME_OF_DAY":
				case "DATE_AND_TIME":
				default:
					{return false;}
			}
		}

		protected override BaseSubDataType NewSubRangeInfoHelper() { return new KEY_KETH_SubRangeInfo(IsUseUnicodeString); }

		/// <summary>
		/// ALIAS, ENUM, POINTER and SUBRANGE get the same false result as any other name.
		/// </summary>
		protected override bool IsSupportUserDefinedBasementDataType(string typename)
		{
			switch(typename)
			{
				case "STRING":
				case "ARRAY":
					{
						return true;
					}

				case "ALIAS":
				case "ENUM":
				case "POINTER":
				case "SUBRANGE":
					{
						return false;
					}

				default:
					{
						return false;
					}
			}
		}

        /// <summary>
        /// Each helper passes on this object's IsUseUnicodeString, so sub-objects follow the same
        /// name rules.
        /// </summary>
        protected override BaseSubDataType NewArrayInfoHelper() { return new KEY_KETH_ArrayInfo(IsUseUnicodeString); }
        protected override BaseSubDataType NewStructureInfoHelper() { return new KEY_KETH_StructureInfo(IsUseUnicodeString); }
        protected override TagDataType NewTagDataTypeHelper() { return new KEY_KETH_TagDataType(IsUseUnicodeString); }
        /// <summary>
        /// This is declared virtual rather than override. The import handler gets its
        /// KEY_KETH_TagInfo objects through the tag file's NewTagInfoHelper.
        /// </summary>
        protected virtual TagInfo NewTagInfoHelper() { return new KEY_KETH_TagInfo(IsUseUnicodeString); }
    }
}
