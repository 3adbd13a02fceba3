// Stand-in for the host editor's driver base library (not the host itself): tag data types,
// their sub information (array, structure, sub-range) and the tag information.
using System;
using System.Collections;
using BradeVel.BaseClasses.EditDriver.Def;

namespace BradeVel.BaseClasses.EditDriver.Def
{
	public enum TypeID : uint
	{
		UNKNOWN = 0, BOOL = 1, BOOL_8BIT = 2, BOOL_1BIT = 3, SINT = 4, USINT = 5, INT = 6, UINT = 7,
		DINT = 8, UDINT = 9, LINT = 10, ULINT = 11, WORD = 12, DWORD = 13, LWORD = 14, REAL = 15,
		LREAL = 16, TIME = 17, LTIME = 18, TIME_OF_DAY = 19, DATE_AND_TIME = 20,
		STRING = 30, ARRAY = 31, STRUCT = 32, SUBRANGE = 33, ENUM = 34, ALIAS = 35, POINTER = 36,
	}

	public class Def
	{
		public enum ErrReason : uint { RR_SUCCESS = 0, RR_UNACTIONABLE_I = 1, RR_INVALID_NAME_I = 2, RR_SAME_NAME_I = 3 }
	}
}

namespace BradeVel.BaseClasses.EditDriver.TagData
{
	public class BaseNameTagData
	{
		public BaseNameTagData(bool UseUnicode) { IsUseUnicodeString = UseUnicode; }

		public string Name { get; set; } = "";
		public bool IsUseUnicodeString { get; }
		public string HashKey { get { return Name.ToUpperInvariant(); } }
	}

	/// <summary>A list of named tag data, also found by name (without case).</summary>
	public class TagDataList : ArrayList
	{
		public object this[string name]
		{
			get
			{
				foreach (BaseNameTagData data in this)
				{
					if (string.Equals(data.Name, name, StringComparison.OrdinalIgnoreCase)) return data;
				}
				return null;
			}
		}
	}

	public class TagDataType : BaseNameTagData
	{
		public enum TypeID : uint
		{
			DT_VOID = 0, DT_BOOL = 1, Bit = 1, DT_BOOL8 = 2, DT_BOOL1 = 3, DT_SINT = 4, DT_USINT = 5, DT_INT = 6,
			DT_UINT = 7, Unsigned16 = 7, DT_DINT = 8, DT_UDINT = 9, DT_LINT = 10, DT_ULINT = 11, DT_WORD = 12,
			DT_DWORD = 13, DT_LWORD = 14, DT_SFLOAT = 15, DT_LFLOAT = 16, DT_TIME = 17, DT_LTIME = 18, DT_TOD = 19,
			DT_DT = 20, DT_STWORD = 21, DT_FSTRING = 30, DT_ARRAY = 31, ARRAY = 31, DT_STRUCT = 32,
			DT_SUBRANGE = 33, DT_ENUM = 34, DT_ALIAS = 35, DT_POINTER = 36,
		}

		public enum TypeGroup { TG_NONE, TG_BIT, TG_BYTE, TG_WORD, TG_DOUBLEWORD, TG_LONGWORD }

		/// <summary>Base type names, indexed by their type number.</summary>
		private static readonly string[] BaseNames = { "", "BOOL", "BOOL8", "BOOL1", "SINT", "USINT", "INT", "UINT", "DINT", "UDINT", "LINT", "ULINT", "WORD", "DWORD", "LWORD", "REAL", "LREAL", "TIME", "LTIME", "TIME_OF_DAY", "DATE_AND_TIME" };
		private static readonly string[] KindNames = { "STRING", "ARRAY", "STRUCT", "SUBRANGE", "ENUM", "ALIAS", "POINTER" };

		public TagDataType(bool UseUnicode) : base(UseUnicode) { }

		public uint Type { get; set; }
		public uint DataSize { get; set; }
		public BaseSubDataType SubInfo { get; set; }
		public ArrayList MemberList { get { StructureInfo info = SubInfo as StructureInfo; return info == null ? null : info.MemberList; } }

		public static TypeID GetBaseDataTypeID(string name, bool ignoreCase)
		{
			for (int i = 1; i < BaseNames.Length; i++)
			{
				if (string.Compare(BaseNames[i], name, ignoreCase) == 0) return (TypeID)i;
			}
			return TypeID.DT_VOID;
		}

		public static string GetBaseDataTypeName(TypeID id)
		{
			return (uint)id < BaseNames.Length ? BaseNames[(int)id] : null;
		}

		public static string GetTypeName(TypeID id)
		{
			return id >= TypeID.DT_FSTRING && id <= TypeID.DT_POINTER ? KindNames[id - TypeID.DT_FSTRING] : GetBaseDataTypeName(id);
		}

		public static TypeGroup GetDataTypeGroup(TypeID id)
		{
			switch (id)
			{
				case TypeID.DT_BOOL: return TypeGroup.TG_BIT;
				case TypeID.DT_BOOL8: case TypeID.DT_SINT: case TypeID.DT_USINT: return TypeGroup.TG_BYTE;
				case TypeID.DT_BOOL1: case TypeID.DT_INT: case TypeID.DT_UINT: case TypeID.DT_WORD: return TypeGroup.TG_WORD;
				case TypeID.DT_DINT: case TypeID.DT_UDINT: case TypeID.DT_DWORD: case TypeID.DT_SFLOAT: case TypeID.DT_TIME: case TypeID.DT_TOD: return TypeGroup.TG_DOUBLEWORD;
				case TypeID.DT_LINT: case TypeID.DT_ULINT: case TypeID.DT_LWORD: case TypeID.DT_LFLOAT: case TypeID.DT_LTIME: case TypeID.DT_DT: return TypeGroup.TG_LONGWORD;
				default: return TypeGroup.TG_NONE;
			}
		}

		public BaseSubDataType CreateSubInfo(TypeID id)
		{
			switch (id)
			{
				case TypeID.DT_ARRAY: return NewArrayInfoHelper();
				case TypeID.DT_STRUCT: return NewStructureInfoHelper();
				case TypeID.DT_SUBRANGE: return NewSubRangeInfoHelper();
				default: return null;
			}
		}

		public virtual uint GetMaxDataSize4String() { return 255 * 8; }
		public virtual bool IsValidName(string strName, int MaxNameLength) { return !string.IsNullOrEmpty(strName) && strName.Length <= MaxNameLength; }
		protected virtual bool IsSupportBasicDataType(string typename) { return true; }
		protected virtual bool IsSupportUserDefinedBasementDataType(string typename) { return true; }
		protected virtual BaseSubDataType NewArrayInfoHelper() { return new ArrayInfo(IsUseUnicodeString); }
		protected virtual BaseSubDataType NewStructureInfoHelper() { return new StructureInfo(IsUseUnicodeString); }
		protected virtual BaseSubDataType NewSubRangeInfoHelper() { return new SubRangeInfo(IsUseUnicodeString); }
		protected virtual TagDataType NewTagDataTypeHelper() { return new TagDataType(IsUseUnicodeString); }

		/// <summary>True when the driver supports the base type of this name.</summary>
		public bool IsSupportedBaseType(string typename)
		{
			return GetBaseDataTypeID(typename, true) != TypeID.DT_VOID && IsSupportBasicDataType(typename.ToUpperInvariant());
		}

		/// <summary>Checks this data type by the driver's rules; returns null or the reason it is refused.</summary>
		public string Check(TagFile file)
		{
			if (!IsValidName(Name, 255)) return "invalid name";
			if (SubInfo != null && SubInfo.IsValid() != 0) return "invalid " + KindNames[Type - (uint)TypeID.DT_FSTRING].ToLowerInvariant() + " information";
			switch ((TypeID)Type)
			{
				case TypeID.DT_FSTRING:
					if (!IsSupportUserDefinedBasementDataType("STRING")) return "STRING is not supported";
					return DataSize == 0 || DataSize > GetMaxDataSize4String() ? "string size out of range" : null;
				case TypeID.DT_ARRAY:
					if (!IsSupportUserDefinedBasementDataType("ARRAY")) return "ARRAY is not supported";
					return file.IsKnownType(SubInfo.BaseTypeName) ? null : "unknown base type " + SubInfo.BaseTypeName;
				case TypeID.DT_STRUCT:
					TagInfo member;
					if (((StructureInfo)SubInfo).IsValid(out member) != 0) return "invalid member " + (member == null ? "" : member.Name);
					foreach (TagInfo info in MemberList)
					{
						if (!file.IsKnownType(info.TypeName)) return "unknown member type " + info.TypeName;
					}
					return null;
				default:
					return Type >= (uint)TypeID.DT_FSTRING && Type <= (uint)TypeID.DT_POINTER && IsSupportUserDefinedBasementDataType(KindNames[Type - (uint)TypeID.DT_FSTRING])
						? null : "unsupported kind of data type";
			}
		}
	}

	public class BaseSubDataType
	{
		public BaseSubDataType(bool UseUnicode) { IsUseUnicodeString = UseUnicode; }

		public bool IsUseUnicodeString { get; }
		public uint BaseType { get; set; }
		public string BaseTypeName { get; set; }

		public virtual uint IsValid() { return 0; }
	}

	public class ArrayInfo : BaseSubDataType
	{
		public struct DimensionInfo
		{
			public long LowerBound;
			public long UpperBound;
		}

		public ArrayInfo(bool UseUnicode) : base(UseUnicode) { }

		public ArrayList DimensionList { get; } = new ArrayList();

		protected virtual bool ChkDimInfoBound(DimensionInfo dinfo) { return true; }

		public override uint IsValid()
		{
			foreach (DimensionInfo info in DimensionList)
			{
				if (!ChkDimInfoBound(info) || info.LowerBound > info.UpperBound) return (uint)Def.Def.ErrReason.RR_UNACTIONABLE_I;
			}
			return 0;
		}
	}

	public class StructureInfo : BaseSubDataType
	{
		public StructureInfo(bool UseUnicode) : base(UseUnicode) { }

		public ArrayList MemberList { get; } = new ArrayList();

		public virtual uint IsValid(out TagInfo error_member) { error_member = null; return 0; }

		public override uint IsValid()
		{
			TagInfo member;
			return IsValid(out member);
		}
	}

	public class SubRangeInfo : BaseSubDataType
	{
		public SubRangeInfo(bool UseUnicode) : base(UseUnicode) { }

		public decimal LowRange { get; set; }
		public decimal HighRange { get; set; }

		public virtual bool IsSupportSubrangeBaseDataType(Def.TypeID id) { return id >= Def.TypeID.SINT && id <= Def.TypeID.LWORD; }

		public virtual bool GetRange(Def.TypeID id, out decimal MinLowRange, out decimal MaxHighRange)
		{
			MinLowRange = long.MinValue;
			MaxHighRange = ulong.MaxValue;
			return IsSupportSubrangeBaseDataType(id);
		}

		public override uint IsValid()
		{
			decimal low, high;
			return GetRange((Def.TypeID)BaseType, out low, out high) && low <= LowRange && LowRange <= HighRange && HighRange <= high ? 0u : 1u;
		}
	}

	public class ScopeInfo : BaseNameTagData
	{
		public ScopeInfo(bool IsGlobal) : base(true) { this.IsGlobal = IsGlobal; }

		public bool IsGlobal { get; }
	}

	public class TagInfo : BaseNameTagData
	{
		public TagInfo(bool UseUnicode) : base(UseUnicode) { }

		public string TypeName { get; set; } = "";
		public uint Type { get; set; }
		public string Comment { get; set; } = "";
		public string ScopeName { get; set; } = "";
		public uint Info1 { get; set; } = uint.MaxValue;

		/// <summary>The comment is kept as it is; no flag of its own.</summary>
		public void SetCommentFlag() { }
		public bool GetUsingFlag() { return false; }

		protected virtual TagInfo NewTagInfoHelper() { return new TagInfo(IsUseUnicodeString); }
		public virtual bool IsValidName(string strName, int MaxNameLength) { return !string.IsNullOrEmpty(strName) && strName.Length <= MaxNameLength; }

		/// <summary>Reads the name, type and comment of an imported tag.</summary>
		public virtual bool ImportHelper(Hashtable Attributes, ElementList Elements, out object addressInfo)
		{
			addressInfo = null;
			if (Attributes["NAME"] == null || Attributes["TYPE"] == null) return false;
			Name = (string)Attributes["NAME"];
			TypeName = (string)Attributes["TYPE"];
			Comment = (string)Attributes["COMMENT"] ?? "";
			SetCommentFlag();
			return true;
		}

		protected virtual bool ImportAdditionalMemInfo(XmlTagDataReader xmlReader, ElementList Elements, string MemberKey, out object addressInfo)
		{
			addressInfo = null;
			return false;
		}

		protected virtual void ExportAddressInfo(XmlTagDataWriter xmlWriter, object addressInfo) { }

		internal bool ImportMember(XmlTagDataReader reader, ElementList elements, string memberKey, out object addressInfo)
		{
			return ImportAdditionalMemInfo(reader, elements, memberKey, out addressInfo);
		}

		internal void ExportAddress(XmlTagDataWriter writer, object addressInfo)
		{
			ExportAddressInfo(writer, addressInfo);
		}

		internal TagInfo NewMember()
		{
			return NewTagInfoHelper();
		}
	}
}
