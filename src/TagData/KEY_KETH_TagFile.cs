/*
 * Stores this driver's tags and data types on the shared tag file base. Each tag's device address
 * is kept as an 8-byte record in the base AddressInfo list, and the tag's Info1 holds that
 * record's index, or uint.MaxValue for no address. Text addresses are converted to and from
 * records through the driver APIs in bit or non-bit mode, chosen by the tag's base type. Adding,
 * importing, loading and deleting all maintain these Info1 indexes. Removal therefore deletes
 * records from the highest index down and then shifts the indexes held in every tag list and
 * structure member list.
 */
using System;
using System.Collections;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.KEY_KETH.TagData
{
    /// <summary>
    /// Class inherited from <see cref="TagFile"/> to manage Key_KETH device tag data
    /// </summary>
    public class KEY_KETH_TagFile : TagFile
    {
        #region Member variables
        /// <summary>
        /// Cached driver API object; GetDriverAPIs fills it from the base DriverAPIs on first use.
        /// </summary>
        private IDriverAPIs _DrvAPIs = null;
        private ISeriesInformation m_iKEY_KETHSeries;

        /// <summary>
        /// Type names that IsNonSupportedDataType matches exactly; this makes the data type name
        /// check in KEY_KETH_TAG_Def reject them.
        /// </summary>
        public static string[] NonSupportedDataTypes = new string[] { "TIMER", "COUNTER" };
        public static string[] SupportedDataTypes = new string[] { "BOOL", "INT", "DINT", "UINT", "REAL", "LREAL" };
        #endregion

        #region Constant variables.
        /// <summary>
        /// Per-list tag limits checked by CanAddTagInfo: the first applies to base data types and
        /// the second to user-defined types.
        /// </summary>
        public const uint NUM_OF_MAX_DEF_BASIC_KEY_TAG = 262144;
        public const uint NUM_OF_MAX_DEF_UDEF_KEY_TAG = 261100;
        #endregion

        #region Constructor
        public KEY_KETH_TagFile(bool UseUnicode, ISeriesInformation iKEY_KETHSeries)
            : base(UseUnicode)
        {
            m_iKEY_KETHSeries = iKEY_KETHSeries;
            // The model read here is the one that every address conversion in this class passes to
            // the driver APIs.
            this.Model = iKEY_KETHSeries.GetModel();
        }
        #endregion

        #region Properties

        public override bool IsSuportScopeInfo
        {
            get { return false; }
        }

        #endregion

        #region Public functions

        public override TagInfo NewTagInfoHelper()
        {
            return new KEY_KETH_TagInfo(_UseUnicode);
        }

        /// <summary>
        /// Adds or overwrites a tag and stores its address. Any existing tag with the same hash
        /// key, and its address, are looked up first so that they can be put back if the add fails.
        /// A null tag returns uint.MaxValue and changes nothing.
        /// </summary>
        public override uint AddTagInfo(TagInfo Info, object AddressInfo, bool OverWrite)
        {
            if (Info == null)
            {
                return uint.MaxValue;
            }

            TagInfo InfoB = this.GetTagInfo(((BaseNameTagData)Info).HashKey);
            object InfoAddr = null;
            if (InfoB != null)
            {
                InfoAddr = this.GetAddressInfo(InfoB);
            }
            // When an in-use tag is overwritten, the new tag keeps the existing tag's name.
            if (OverWrite == true && this.ContainsTagInfo(((BaseNameTagData)Info).HashKey) == true && InfoB.GetUsingFlag() == true)
            {
                ((BaseNameTagData)Info).Name = ((BaseNameTagData)InfoB).Name;
            }

            uint ret = AddTagInfoHelper(Info, AddressInfo, InfoB, InfoAddr, OverWrite);
            // A tag added without an address gets the no-address marker in Info1 after the helper
            // has run.
            if (AddressInfo == null)
            {
                Info.Info1 = uint.MaxValue;
            }            
            // Any nonzero result with an earlier tag present re-adds that tag with its saved
            // address, overwriting, to restore the previous state.
            if (ret != 0 && InfoB != null)
            {
                this.AddTagInfo(InfoB, InfoAddr, true);
            }
            return ret;
        }

        protected override uint CanAddTagInfo(TagInfo Info, bool OverWrite)
        {
            // Starts as 14 and becomes 0 only when the tag list for the type exists and has room
            // for one more; for example, a base-type list holding 262143 tags passes and one
            // holding 262144 does not.
            uint Ret = 14;
            TagDataList TagList = GetTagInfoList((TagDataType.TypeID)Info.Type);
            if (TagList != null)
            {
                uint MaxValue = IsBaseDataType(Info.Type) ? NUM_OF_MAX_DEF_BASIC_KEY_TAG : NUM_OF_MAX_DEF_UDEF_KEY_TAG;
                if (TagList.Count + 1 <= MaxValue)
                {
                    Ret = 0;
                }
            }

            return Ret;
        }

        public override uint IsValidTagInfo(TagInfo info, bool OverWrite)
        {
            return base.IsValidTagInfo(info, OverWrite);
        }

        /// <summary>
        /// Adds file-name rules to the base check; an empty name keeps the base result.
        /// </summary>
        public override bool IsValidName(string TagFileName)
        {
            bool ret = base.IsValidName(TagFileName);
            if (ret == true && TagFileName.Length != 0)
            {
                // Any of these characters rejects the name, as does a leading or trailing space or
                // "?@"; for example, "plant.tags" fails on the dot and " tags" on the leading
                // space.
                char[] IllegalChars = new char[] { '"', '&', '\\', '|', ':', '*', '<', '>', '.', '/', '?' };
                if (TagFileName.IndexOfAny(IllegalChars) != -1)
                {
                    ret = false;
                }
                if (TagFileName.StartsWith(" ") || TagFileName.EndsWith(" ")
                   || TagFileName.StartsWith("?@") || TagFileName.EndsWith("?@"))
                {
                    ret = false;
                }
            }

            return ret;
        }

        public override TagDataType NewTagDataTypeHelper()
        {
            return new KEY_KETH_TagDataType(this.IsUseUnicodeString);
        }

        /// <summary>
        /// Both conversions OR 32768 into the model before calling the driver APIs; callers in this
        /// class treat any nonzero result as a failed conversion.
        /// </summary>
        public uint TagStringToAddressInfo(ushort Model, string DeviceAddr, out byte[] DeviceItem, Boolean IsBit)
        {
            return GetDriverAPIs().StringToDeviceItem((ushort)(Model | 32768), DeviceAddr, out DeviceItem, IsBit);
        }

        public uint TAGAddressInfoToString(ushort Model, byte[] DeviceItem, out string DeviceAddr, Boolean IsBit)
        {
            return GetDriverAPIs().DeviceItemToString((ushort)(Model | 32768), DeviceItem, out DeviceAddr, IsBit);
        }

        /// <summary>
        /// Resolves a type name to a base type ID. Built-in names and FSTRING names resolve
        /// directly. User-defined types resolve recursively: arrays through their base type name
        /// and structures through their first member's type. Returns 0 when the name is neither
        /// built-in, FSTRING nor a known type.
        /// </summary>
        public uint GetBaseTypeID(string TypeName, ArrayList DataTypeList)
        {
            uint ret = (uint)TagDataType.GetBaseDataTypeID(TypeName, true);
            if (ret != 0)
            {
                return ret;
            }

            string TypeNameInUpper = TypeName.ToUpper();
            String FSTRINGName = TagDataType.GetTypeName(TagDataType.TypeID.DT_FSTRING);
            // Compares the upper-cased name with the FSTRING type name, either alone or followed
            // by a bracketed suffix; for example, if that name is FSTRING, "fstring[16]"
            // upper-cases to "FSTRING[16]" and matches.
            if ((TypeNameInUpper == FSTRINGName) ||
                (TypeNameInUpper.StartsWith(FSTRINGName + "[") && TypeNameInUpper.EndsWith("]")))
            {
                ret = (uint)TagDataType.TypeID.DT_FSTRING;
            }
            else
            {
                // Key_KETH support sub data type has not only array & structure, also support for subsub levels.
                TagDataType DataType = GetTagDataType(TypeName, DataTypeList);
                if (DataType == null)
                {
                    return ret;
                }

                switch (DataType.Type)
                {
                    case (uint)TagDataType.TypeID.DT_ARRAY:
                        ArrayInfo MemInfo = DataType.SubInfo as ArrayInfo;
                        if (MemInfo != null)
                        {
                            return GetBaseTypeID(MemInfo.BaseTypeName, DataTypeList);
                        }
                        else
                        {
                            return DataType.Type;
                        }

                    case (uint)TagDataType.TypeID.DT_STRUCT:
                        StructureInfo StructInfo = DataType.SubInfo as StructureInfo;
                        // A structure resolves through its first member only; a missing or empty
                        // member list returns the structure type itself.
                        if (StructInfo != null && 0 < StructInfo.MemberList.Count)
                        {
                            TagInfo TagMemInfo = StructInfo.MemberList[0] as TagInfo;
                            if (TagMemInfo != null)
                            {
                                return GetBaseTypeID(TagMemInfo.TypeName, DataTypeList);
                            }
                        }
                        return DataType.Type;

                    case (uint)TagDataType.TypeID.DT_FSTRING:
                        return DataType.Type;

                    default:
                        break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Works like GetBaseTypeID but on type IDs already stored on tags: user-defined arrays
        /// lead to their base type and structures to their first member, and all other IDs come
        /// back unchanged.
        /// </summary>
        public uint GetBaseTypeForStructArrray(uint TagType)
        {
            if (IsUserDefinedDataType(TagType) == true)
            {
                // User-defined type IDs map to DataTypes positions by subtracting 41; for example,
                // type 43 reads DataTypes[2].
                int Index = (int)TagType - 41;
                TagDataType DataType = (TagDataType)DataTypes[Index];
                if (DataType.Type == (uint)TagDataType.TypeID.DT_ARRAY)
                {
                    ArrayInfo AryInfo = (ArrayInfo)DataType.SubInfo;
                    return GetBaseTypeForStructArrray(AryInfo.BaseType);
                }

                if (DataType.Type == (uint)TagDataType.TypeID.DT_STRUCT)
                {
                    TagInfo Info = (TagInfo)((StructureInfo)DataType.SubInfo).MemberList[0];
                    return GetBaseTypeForStructArrray(Info.Type);
                }
                return DataType.Type;
            }

            return TagType;
        }
        /// <summary>
        /// Get a tag date type by tag info
        /// </summary>
        /// <param name="tagInfo">tag info</param>
        /// <returns>the tag data type</returns>
        private TagDataType GetTagDataType(TagInfo tagInfo, ArrayList DataTypeList)
        {
            return GetTagDataType(tagInfo.TypeName, DataTypeList);
        }

        /// <summary>
        /// Get a tag date type by type name
        /// </summary>
        /// <param name="BaseTypeName">type name</param>
        /// <returns>the tag data type</returns>
        private TagDataType GetTagDataType(string BaseTypeName, ArrayList DataTypeList)
        {
            // A null or empty list finds nothing. A TagDataList is looked up by name through its
            // indexer, and any other list is scanned for an exact, case-sensitive name match.
            if (DataTypeList == null || DataTypeList.Count == 0)
            {
                return null;
            }

            if (DataTypeList is TagDataList)
            {
                return (TagDataType)((TagDataList)DataTypeList)[BaseTypeName];
            }

            foreach (TagDataType Info in DataTypeList)
            {
                if (Info.Name == BaseTypeName)
                {
                    return Info;
                }
            }

            return null;
        }

        #region For tag address
        /// <summary>
        /// Every stored address record is 8 bytes; loading and validation allocate buffers of this
        /// size.
        /// </summary>
        public override byte GetAddressInfoSize()
        {
            return 8;
        }

        /// <summary>
        /// Info1 is the tag's index into AddressInfo; an Info1 of uint.MaxValue, an empty list or
        /// an index past the end all mean no address.
        /// </summary>
        public override object GetAddressInfo(TagInfo tag)
        {
            if (AddressInfo == null || AddressInfo.Count == 0 || AddressInfo.Count <= tag.Info1 || tag.Info1 == uint.MaxValue)
            {
                return null;
            }

            return (byte[])AddressInfo[(int)tag.Info1];
        }

        protected override object GetExportAddressInfo(TagInfo tag)
        {
            if (AddressInfo == null || AddressInfo.Count == 0 || AddressInfo.Count <= tag.Info1 || tag.Info1 == uint.MaxValue)
            {
                return null;
            }

            string strAddrInfo = String.Empty;
            byte[] DevItem = GetAddressInfo(tag) as byte[];
            // Converts the stored bytes to text, trying bit mode first for tags whose base type is
            // BOOL and non-bit mode first otherwise, then the other mode; returns null when both
            // fail.
            bool fIsBit = (GetBaseTypeForStructArrray(tag.Type) == (uint)TagDataType.TypeID.DT_BOOL);
            if (TAGAddressInfoToString(Model, DevItem, out strAddrInfo, fIsBit) != 0 &&
				TAGAddressInfoToString(Model, DevItem, out strAddrInfo, !fIsBit) != 0)
            {
                return null;
            }

            return strAddrInfo;
		}

		/// <summary>
		/// Follows the same index rule as the public overload but reads from a caller-supplied
		/// list, such as an import address list.
		/// </summary>
		protected override object GetAddressInfo(TagInfo tag, ArrayList AddrInfoList)
        {
            if (AddrInfoList == null || AddrInfoList.Count == 0 || AddrInfoList.Count <= tag.Info1 || tag.Info1 == uint.MaxValue)
            {
                return null;
            }

            return AddrInfoList[(int)tag.Info1];
        }

        protected override bool ValidAddressInfo(TagInfo taginfo, object addressInfo)
        {
            string address = addressInfo as string;
            // A missing or empty address counts as valid; otherwise the text must convert in bit
            // or non-bit mode.
            if (String.IsNullOrEmpty(address) == true)
            {
                return true;
            }

            byte[] DevItem = new byte[GetAddressInfoSize()];
            if (TagStringToAddressInfo(Model, address, out DevItem, true) != 0
                && TagStringToAddressInfo(Model, address, out DevItem, false) != 0)
            {
                return false;
            }

            return true;
        }

        protected override uint ValidAddressInfo(TagDataType data, ArrayList addrInfoList)
        {
            // Only structures are checked: each member needs a string address at its Info1
            // position in the list that converts, or the result is 30.
            if (data.Type != (uint)BradeVel.BaseClasses.EditDriver.TagData.TagDataType.TypeID.DT_STRUCT)
            {
                return (uint)ERRORCODE.ERR_SUCCESS;
            }

            foreach (TagInfo info in data.MemberList)
            {
                string address = this.GetAddressInfo(info, addrInfoList) as string;
                if (address == null)
                {
                    return 30;
                }
                else if (ValidAddressInfo(info, address) == false)
                {
                    return 30;
                }
            }

            return (uint)ERRORCODE.ERR_SUCCESS;
        }

        public override uint IsValidAddressInfo(TagInfo info, object addrInfo, bool OverWrite)
        {
            // Null is accepted. Text is valid if it converts in bit or non-bit mode, and a byte
            // record is valid if it converts back to text in either mode; if both modes fail, the
            // result is uint.MaxValue.
            if (addrInfo == null)
            {
                return (uint)ERRORCODE.ERR_SUCCESS;
            }

            byte[] DevItem = new byte[GetAddressInfoSize()];
            if (addrInfo?.GetType() == typeof(string))
            {
                if (TagStringToAddressInfo(Model, addrInfo as string, out DevItem, true) != 0)
                {
                    if (TagStringToAddressInfo(Model, addrInfo as string, out DevItem, false) != 0)
                    {
                        return uint.MaxValue;
                    }
                    return 0;
                }
                return (uint)ERRORCODE.ERR_SUCCESS;
            }
            else
            {
                string strAddrInfo = string.Empty;
                DevItem = addrInfo as byte[];
                if (TAGAddressInfoToString(Model, DevItem, out strAddrInfo, true) == 0)
                {
                    return 0;
                }
                if (TAGAddressInfoToString(Model, DevItem, out strAddrInfo, false) == 0)
                {
                    return 0;
                }
                return uint.MaxValue;
            }
        }

        protected override uint AddAddressInfoHelper(TagDataType DataType, ArrayList AddrList)
        {
            uint ret = (uint)ERRORCODE.ERR_SUCCESS;
            // Non-structure types add nothing. For structures, members are added in order: the
            // first member with no address ends the loop with the result so far, and the first
            // failing member stops it with that error.
            if (DataType.Type != (uint)BradeVel.BaseClasses.EditDriver.TagData.TagDataType.TypeID.DT_STRUCT)
            {
                return ret;
            }

            foreach (TagInfo member in ((StructureInfo)DataType.SubInfo).MemberList)
            {
                object addr = GetAddressInfo(member, AddrList);
                if (addr == null)
                {
                    return ret;
                }

                ret = AddAddressInfoHelper(member, addr);
                if (ret != (uint)ERRORCODE.ERR_SUCCESS)
                {
                    return ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// Pairs tags with the address list by position, so AddrInfoList must have at least as many
        /// entries as TagList. Every entry is copied, empty ones included, so each tag's Info1
        /// equals its position in the returned list; for example, addresses {"a", "", "b"} give the
        /// tags Info1 values 0, uint.MaxValue and 2.
        /// </summary>
        protected override ArrayList GetImportAddressList(ArrayList DataTypeList, ArrayList TagList, ArrayList ScopeList, ArrayList AddrInfoList)
        {
            ArrayList ExtractedAddrInfoList = new ArrayList();
            int counter = 0;
            foreach (TagInfo tag in TagList)
            {
                if (string.IsNullOrEmpty(AddrInfoList[counter] as string) == true)
                {
                    tag.Info1 = uint.MaxValue;
                }
                else
                {
                    tag.Info1 = (uint)counter;
                }

                ExtractedAddrInfoList.Add(AddrInfoList[counter]);
                counter++;
            }
            return ExtractedAddrInfoList;
        }

        protected override uint AddAddressInfoHelper(TagInfo Info, object AddressInfo)
        {
            byte[] data = new byte[GetAddressInfoSize()];
            if (AddressInfo?.GetType() == typeof(string))
            {
                // Text addresses are converted only in the mode picked by the tag's base type (bit
                // mode for BOOL), with no retry in the other mode; a failure returns uint.MaxValue
                // and stores nothing.
                Boolean fIsBit = (GetBaseTypeForStructArrray(Info.Type) == (uint)TagDataType.TypeID.DT_BOOL);
                if (TagStringToAddressInfo(Model, AddressInfo as string, out data, fIsBit) != 0)
                {
                    return uint.MaxValue;
                }
                // ArrayList.Add returns the new element's index, which becomes the tag's Info1.
                Info.Info1 = (uint)this.AddressInfo.Add(data);
                return (uint)ERRORCODE.ERR_SUCCESS;
            }
            else
            {
                // Non-text addresses are stored as the given byte array reference, without
                // conversion.
                data = (byte[])AddressInfo;
                Info.Info1 = (uint)this.AddressInfo.Add(data);
                return (uint)ERRORCODE.ERR_SUCCESS;
            }
        }

        /// <summary>
        /// Wraps the single tag in a list so that the list overload's removal and index renumbering
        /// apply to it.
        /// </summary>
        protected override void RemoveAddressInfo(TagInfo Info)
        {
            ArrayList DelList = new ArrayList();
            DelList.Add(Info);
            RemoveAddressInfo(DelList);
        }

        /// <summary>
        /// The address object must be a byte array; the return value is whatever SetBuffer reports
        /// for writing it at StartPos.
        /// </summary>
        public override int SaveAddressInfo(object Info, ref byte[] Buffer, int StartPos)
        {
            byte[] AddrData = (byte[])Info;

            return SetBuffer(ref Buffer, StartPos, AddrData);
        }

        //Versioning 
        public override int LoadAddressInfo(byte InfoSize, uint AddressCount, ref byte[] Buffer, int StartPos, uint Size)
        {
            // Reads AddressCount records of InfoSize bytes each and returns the number of bytes
            // consumed; for example, InfoSize 8, AddressCount 3 and StartPos 100 end at offset 124
            // and return 24. An InfoSize of 0 reads nothing and instead clears Info1 on every tag
            // in the five type lists.
            int offset = StartPos;
            if (InfoSize > 0)
            {
                for (uint i = 0; i < AddressCount; i++)
                {
                    offset += LoadAddressInfo(InfoSize, ref Buffer, offset, Size);
                }
            }
            else
            {
                SetTagInfo1(this.Tag8BitType);
                SetTagInfo1(this.Tag16BitType);
                SetTagInfo1(this.Tag32BitType);
                SetTagInfo1(this.Tag64BitType);
                SetTagInfo1(this.TagUdefType);
            }

            return (offset - StartPos);
        }

        public override int LoadAddressInfo(byte InfoSize, ref byte[] Buffer, int StartPos, uint Size)
        {
            byte[] data = new byte[GetAddressInfoSize()];
            // Copies InfoSize bytes into a zero-filled 8-byte record, so a shorter record is
            // padded with zeros, and an InfoSize above 8 makes Array.Copy throw.
            Array.Copy(Buffer, StartPos, data, 0, InfoSize);
            AddressInfo.Add(data);

            return InfoSize;
        }
        #endregion

        /// <summary>
        /// Case-sensitive exact match against NonSupportedDataTypes; for example, "TIMER" matches
        /// but "Timer" does not.
        /// </summary>
        public static bool IsNonSupportedDataType(string DataTypeName)
        {
            bool ret = false;
            foreach (string TypeName in NonSupportedDataTypes)
            {
                if (DataTypeName == TypeName)
                {
                    ret = true;
                }
            }
            return ret;
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Reads the base DriverAPIs until it is non-null, then reuses the cached value.
        /// </summary>
        private IDriverAPIs GetDriverAPIs()
        {
            if (_DrvAPIs == null)
            {
                _DrvAPIs = this.DriverAPIs;
            }
            return _DrvAPIs;
        }

        /// <summary>
        /// A tag of a base data type matches only when byte 1 of the record equals the tag's read
        /// size code, while other tags always match; DevItem needs at least two bytes.
        /// </summary>
        internal bool IsMatchDeviceName(TagInfo tagInfo, byte[] DevItem)
        {
            bool isMatch = true;
            if (IsBaseDataType(tagInfo.TypeName))
            {
                if (this.GetReadSize(tagInfo) != DevItem[1])
                {
                    isMatch = false;
                }
            }
            return isMatch;
        }

        /// <summary>
        /// Maps the base type to a size code: bit 1, byte 2, word 3, double word 4, long word 5;
        /// STWORD gives 3, SFLOAT gives 2, and void or an unlisted group gives 3.
        /// </summary>
        private byte GetReadSize(TagInfo tagInfo)
        {
            TagDataType.TypeID TypeID = TagDataType.GetBaseDataTypeID(tagInfo.TypeName, true);
            if (TypeID == TagDataType.TypeID.DT_VOID)
            {
                return 3;
            }
            byte TagSize = 3;
            if (TypeID == TagDataType.TypeID.DT_STWORD)
            {
                TagSize = 3;
            }
            else if (TypeID == TagDataType.TypeID.DT_SFLOAT)
            {
                TagSize = 2;
            }
            else
            {
                switch (TagDataType.GetDataTypeGroup(TypeID))
                {
                    case TagDataType.TypeGroup.TG_BIT:
                        TagSize = 1;
                        break;
                    case TagDataType.TypeGroup.TG_BYTE:
                        TagSize = 2;
                        break;
                    case TagDataType.TypeGroup.TG_WORD:
                        TagSize = 3;
                        break;
                    case TagDataType.TypeGroup.TG_DOUBLEWORD:
                        TagSize = 4;
                        break;
                    case TagDataType.TypeGroup.TG_LONGWORD:
                        TagSize = 5;
                        break;
                    default:
                        break;
                }
            }

            return TagSize;
        }

        private void RemoveAddressInfo(ArrayList delTagInfoList)
        {
            if (delTagInfoList == null || delTagInfoList.Count == 0)
            {
                return;
            }

            // Deleting from the highest index down keeps the lower indexes valid while RemoveAt
            // shifts the list; for example, deleting records 2 and 5 removes 5 first, then 2.
            if (delTagInfoList.Count > 1)
            {
                delTagInfoList.Sort(new ComparerForTagInfoDescendingInfo1());
            }
            bool IsRemoved = false;
            foreach (TagInfo info in delTagInfoList)
            {
                // Tags without an address are skipped.
                if (this.AddressInfo.Count != 0 && info.Info1 != uint.MaxValue)
                {
                    this.AddressInfo.RemoveAt((int)info.Info1);
                    IsRemoved = true;
                }
            }

            // Renumbering runs only when something was removed, and covers the five type tag lists
            // plus the member list of each data type that has one.
            if (IsRemoved == true)
            {
                UpdateAddressInfoAfterDelete(this.Tag8BitType, delTagInfoList);
                UpdateAddressInfoAfterDelete(this.Tag16BitType, delTagInfoList);
                UpdateAddressInfoAfterDelete(this.Tag32BitType, delTagInfoList);
                UpdateAddressInfoAfterDelete(this.Tag64BitType, delTagInfoList);
                UpdateAddressInfoAfterDelete(this.TagUdefType, delTagInfoList);

                foreach (TagDataType DT in this.DataTypes)
                {
                    if (DT.MemberList != null)
                    {
                        UpdateAddressInfoAfterDelete(DT.MemberList, delTagInfoList);
                    }
                }
            }
        }

        /// <summary>
        /// Expects the deleted list in descending Info1 order. For each tag with an address, it
        /// counts deleted entries from the front of the list until it reaches one at or above the
        /// tag's index, then subtracts that count; for example, deleted entries {5, 2} and a tag at
        /// 7 give a count of 2, moving the tag to 5.
        /// </summary>
        private void UpdateAddressInfoAfterDelete(ArrayList targetTagInfoList, ArrayList delTagInfoList)
        {
            foreach (TagInfo targetTagInfo in targetTagInfoList)
            {
                if (targetTagInfo.Info1 != uint.MaxValue)
                {
                    int updateCnt = 0;
                    foreach (TagInfo delTagInfo in delTagInfoList)
                    {
                        if (delTagInfo.Info1 >= targetTagInfo.Info1)
                        {
                            break;
                        }
                        updateCnt++;
                    }

                    if (updateCnt > 0)
                    {
                        targetTagInfo.Info1 = (uint)(targetTagInfo.Info1 - updateCnt);
                    }
                }
            }
        }

        /// <summary>
        /// Marks every tag in the list as having no address.
        /// </summary>
        public virtual void SetTagInfo1(TagDataList TagList)
        {
            for (int Counter = 0; Counter < TagList.Count; Counter++)
            {
                ((TagInfo)TagList[Counter]).Info1 = uint.MaxValue;
            }
        }
        #endregion

        #region Class ComparerForTagInfoDescendingInfo1 Definition

        /// <summary>
        /// Orders tags by Info1 from highest to lowest; null or non-tag items sort after all tags.
        /// </summary>
        public class ComparerForTagInfoDescendingInfo1 : IComparer
        {
            #region IComparer Members

            public int Compare(object x, object y)
            {
                TagInfo x_ = x as TagInfo;
                TagInfo y_ = y as TagInfo;
                if (x_ == null && y_ == null)
                {
                    return 0;
                }
                else if (x_ == null)
                {
                    return 1;
                }
                else if (y_ == null)
                {
                    return -1;
                }

                if (x_.Info1 == y_.Info1)
                {
                    return 0;
                }
                else if (x_.Info1 < y_.Info1)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }

            #endregion
        }

        #endregion
    }
}
