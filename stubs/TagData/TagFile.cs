// Stand-in for the host editor's driver base library (not the host itself): a tag file with its
// data types, tags and address information, how it is stored, exported and imported, and the tag
// data of a driver that keeps the tag files of a project.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

namespace BradeVel.BaseClasses.EditDriver.TagData
{
	public class TagFile
	{
		public enum ERRORCODE : uint { ERR_SUCCESS = 0, ERR_INVALID_NAME = 1, ERR_UNKNOWN_TYPE = 2, ERR_SAME_NAME = 3, ERR_INVALID_ADDRESS = 4 }

		protected bool _UseUnicode;

		public TagFile(bool UseUnicode) { _UseUnicode = UseUnicode; }

		public bool IsUseUnicodeString { get { return _UseUnicode; } }
		public ushort Model { get; set; }
		public string Name { get; set; } = "";
		public IDriverAPIs DriverAPIs { get; set; }
		public TagDataList DataTypes { get; } = new TagDataList();
		public ArrayList AddressInfo { get; } = new ArrayList();
		public TagDataList Tag8BitType { get; } = new TagDataList();
		public TagDataList Tag16BitType { get; } = new TagDataList();
		public TagDataList Tag32BitType { get; } = new TagDataList();
		public TagDataList Tag64BitType { get; } = new TagDataList();
		public TagDataList TagUdefType { get; } = new TagDataList();
		public ArrayList ScopeList { get; } = new ArrayList();

		public virtual bool IsSuportScopeInfo { get { return true; } }

		/// <summary>Every tag of the file, in the order of its lists.</summary>
		public ArrayList AllTags
		{
			get
			{
				ArrayList all = new ArrayList();
				foreach (TagDataList list in new[] { Tag8BitType, Tag16BitType, Tag32BitType, Tag64BitType, TagUdefType }) all.AddRange(list);
				return all;
			}
		}

		public virtual TagInfo NewTagInfoHelper() { return new TagInfo(_UseUnicode); }
		public virtual TagDataType NewTagDataTypeHelper() { return new TagDataType(_UseUnicode); }
		public virtual byte GetAddressInfoSize() { return 0; }
		public virtual bool IsValidName(string TagFileName) { return !string.IsNullOrEmpty(TagFileName) && TagFileName.Length <= 64; }

		public void AddScopeInfo(ScopeInfo info, bool OverWrite) { ScopeList.Add(info); }

		public bool IsBaseDataType(uint type) { return type >= 1 && type <= 20; }
		public bool IsBaseDataType(string typeName) { return TagDataType.GetBaseDataTypeID(typeName, true) != TagDataType.TypeID.DT_VOID; }
		public bool IsUserDefinedDataType(uint type) { return type >= 41 && type - 41 < DataTypes.Count; }

		public bool IsKnownType(string typeName)
		{
			return typeName != null && (NewTagDataTypeHelper().IsSupportedBaseType(typeName) || DataTypes[typeName] != null);
		}

		public uint GetDataTypeNo(string typeName)
		{
			uint id = (uint)TagDataType.GetBaseDataTypeID(typeName, true);
			if (id != 0) return id;
			TagDataType type = (TagDataType)DataTypes[typeName];
			return type == null ? 0 : (uint)(41 + DataTypes.IndexOf(type));
		}

		public string GetDataTypeName(uint type)
		{
			return IsUserDefinedDataType(type) ? ((TagDataType)DataTypes[(int)type - 41]).Name : TagDataType.GetBaseDataTypeName((TagDataType.TypeID)type);
		}

		public TagDataList GetTagInfoList(TagDataType.TypeID type)
		{
			if (IsUserDefinedDataType((uint)type)) return TagUdefType;
			switch (TagDataType.GetDataTypeGroup(type))
			{
				case TagDataType.TypeGroup.TG_BIT: case TagDataType.TypeGroup.TG_BYTE: return Tag8BitType;
				case TagDataType.TypeGroup.TG_WORD: return Tag16BitType;
				case TagDataType.TypeGroup.TG_DOUBLEWORD: return Tag32BitType;
				case TagDataType.TypeGroup.TG_LONGWORD: return Tag64BitType;
				default: return null;
			}
		}

		public TagInfo GetTagInfo(string hashKey)
		{
			foreach (TagInfo info in AllTags)
			{
				if (info.HashKey == hashKey) return info;
			}
			return null;
		}

		public bool ContainsTagInfo(string hashKey) { return GetTagInfo(hashKey) != null; }

		public virtual object GetAddressInfo(TagInfo tag) { return null; }
		protected virtual object GetAddressInfo(TagInfo tag, ArrayList AddrInfoList) { return null; }
		protected virtual object GetExportAddressInfo(TagInfo tag) { return null; }
		public string GetAddressText(TagInfo tag) { return GetExportAddressInfo(tag) as string; }
		protected virtual uint CanAddTagInfo(TagInfo Info, bool OverWrite) { return 0; }
		public virtual uint IsValidAddressInfo(TagInfo info, object addrInfo, bool OverWrite) { return 0; }
		protected virtual bool ValidAddressInfo(TagInfo taginfo, object addressInfo) { return true; }
		protected virtual uint ValidAddressInfo(TagDataType data, ArrayList addrInfoList) { return 0; }
		protected virtual uint AddAddressInfoHelper(TagInfo Info, object AddressInfo) { return 0; }
		protected virtual uint AddAddressInfoHelper(TagDataType DataType, ArrayList AddrList) { return 0; }
		protected virtual void RemoveAddressInfo(TagInfo Info) { }
		protected virtual ArrayList GetImportAddressList(ArrayList DataTypeList, ArrayList TagList, ArrayList ScopeList, ArrayList AddrInfoList) { return AddrInfoList; }
		public virtual int SaveAddressInfo(object Info, ref byte[] Buffer, int StartPos) { return 0; }
		public virtual int LoadAddressInfo(byte InfoSize, uint AddressCount, ref byte[] Buffer, int StartPos, uint Size) { return 0; }
		public virtual int LoadAddressInfo(byte InfoSize, ref byte[] Buffer, int StartPos, uint Size) { return 0; }

		public virtual uint IsValidTagInfo(TagInfo info, bool OverWrite)
		{
			if (!info.IsValidName(info.Name, 255)) return (uint)ERRORCODE.ERR_INVALID_NAME;
			return IsKnownType(info.TypeName) ? (uint)ERRORCODE.ERR_SUCCESS : (uint)ERRORCODE.ERR_UNKNOWN_TYPE;
		}

		public virtual uint AddTagInfo(TagInfo Info, object AddressInfo, bool OverWrite)
		{
			TagInfo old = GetTagInfo(Info.HashKey);
			return AddTagInfoHelper(Info, AddressInfo, old, old == null ? null : GetAddressInfo(old), OverWrite);
		}

		protected uint AddTagInfoHelper(TagInfo Info, object AddressInfo, TagInfo InfoB, object InfoAddr, bool OverWrite)
		{
			uint ret = CanAddTagInfo(Info, OverWrite);
			if (ret == 0) ret = IsValidTagInfo(Info, OverWrite);
			if (ret == 0) ret = IsValidAddressInfo(Info, AddressInfo, OverWrite);
			if (ret != 0) return ret;
			if (InfoB != null)
			{
				if (!OverWrite) return (uint)ERRORCODE.ERR_SAME_NAME;
				RemoveTag(InfoB);
			}
			if (AddressInfo != null && (ret = AddAddressInfoHelper(Info, AddressInfo)) != 0) return ret;
			GetTagInfoList((TagDataType.TypeID)Info.Type).Add(Info);
			return 0;
		}

		public void RemoveTag(TagInfo info)
		{
			RemoveAddressInfo(info);
			foreach (TagDataList list in new[] { Tag8BitType, Tag16BitType, Tag32BitType, Tag64BitType, TagUdefType }) list.Remove(info);
		}

		protected int SetBuffer(ref byte[] Buffer, int StartPos, byte[] Data)
		{
			if (Buffer.Length < StartPos + Data.Length) Array.Resize(ref Buffer, StartPos + Data.Length);
			Array.Copy(Data, 0, Buffer, StartPos, Data.Length);
			return Data.Length;
		}

		#region Storage
		private static readonly string[] Kinds = { "STRING", "ARRAY", "STRUCT", "SUBRANGE", "ENUM", "ALIAS", "POINTER" };

		/// <summary>Writes the data types and tags; with addresses as text (export) or as their index (storage).</summary>
		private void WriteXml(XmlWriter writer, bool export)
		{
			writer.WriteStartElement("TagFile");
			writer.WriteAttributeString("Name", Name);
			writer.WriteAttributeString("Model", Model.ToString());
			foreach (TagDataType type in DataTypes)
			{
				writer.WriteStartElement("DataType");
				writer.WriteAttributeString("Name", type.Name);
				writer.WriteAttributeString("Kind", Kinds[type.Type - 30]);
				writer.WriteAttributeString("Size", type.DataSize.ToString());
				if (type.SubInfo != null && type.SubInfo.BaseTypeName != null) writer.WriteAttributeString("BaseType", type.SubInfo.BaseTypeName);
				SubRangeInfo range = type.SubInfo as SubRangeInfo;
				if (range != null)
				{
					writer.WriteAttributeString("Low", range.LowRange.ToString());
					writer.WriteAttributeString("High", range.HighRange.ToString());
				}
				ArrayInfo array = type.SubInfo as ArrayInfo;
				if (array != null)
				{
					foreach (ArrayInfo.DimensionInfo dim in array.DimensionList)
					{
						writer.WriteStartElement("Dim");
						writer.WriteAttributeString("Lower", dim.LowerBound.ToString());
						writer.WriteAttributeString("Upper", dim.UpperBound.ToString());
						writer.WriteEndElement();
					}
				}
				if (type.MemberList != null)
				{
					foreach (TagInfo member in type.MemberList) WriteTag(writer, "Member", member, export);
				}
				writer.WriteEndElement();
			}
			foreach (TagInfo tag in AllTags) WriteTag(writer, "Tag", tag, export);
			writer.WriteEndElement();
		}

		private void WriteTag(XmlWriter writer, string element, TagInfo tag, bool export)
		{
			writer.WriteStartElement(element);
			writer.WriteAttributeString("Name", tag.Name);
			writer.WriteAttributeString("Type", tag.TypeName);
			writer.WriteAttributeString("Comment", tag.Comment);
			if (!export) writer.WriteAttributeString("Info1", tag.Info1.ToString());
			else
			{
				tag.ExportAddress(new XmlTagDataWriter(writer), GetExportAddressInfo(tag));
			}
			writer.WriteEndElement();
		}

		/// <summary>Reads what WriteXml wrote into lists: data types, tags and the addresses that the tags and members name.</summary>
		private void ReadXml(XmlElement root, ImportLog log, ArrayList dataTypes, ArrayList tags, ArrayList addresses)
		{
			ArrayList memberAddresses = new ArrayList();
			ArrayList members = new ArrayList();
			XmlTagDataReader reader = new XmlTagDataReader();
			foreach (XmlElement element in root.SelectNodes("DataType"))
			{
				TagDataType type = NewTagDataTypeHelper();
				type.Name = element.GetAttribute("Name");
				int kind = Array.IndexOf(Kinds, element.GetAttribute("Kind"));
				type.Type = kind < 0 ? 0u : (uint)(30 + kind);
				uint size;
				uint.TryParse(element.GetAttribute("Size"), out size);
				type.DataSize = size;
				type.SubInfo = type.CreateSubInfo((TagDataType.TypeID)type.Type);
				if (type.SubInfo != null && element.HasAttribute("BaseType"))
				{
					type.SubInfo.BaseTypeName = element.GetAttribute("BaseType");
					type.SubInfo.BaseType = GetDataTypeNo(type.SubInfo.BaseTypeName);
				}
				if (type.SubInfo is SubRangeInfo)
				{
					((SubRangeInfo)type.SubInfo).LowRange = decimal.Parse(element.GetAttribute("Low"));
					((SubRangeInfo)type.SubInfo).HighRange = decimal.Parse(element.GetAttribute("High"));
				}
				foreach (XmlElement dim in element.SelectNodes("Dim"))
				{
					ArrayInfo.DimensionInfo info;
					info.LowerBound = long.Parse(dim.GetAttribute("Lower"));
					info.UpperBound = long.Parse(dim.GetAttribute("Upper"));
					((ArrayInfo)type.SubInfo).DimensionList.Add(info);
				}
				ElementList elements = ElementList.Of(element);
				foreach (XmlElement item in element.SelectNodes("Member"))
				{
					TagInfo member = NewTagInfoHelper().NewMember();
					member.Name = item.GetAttribute("Name");
					member.TypeName = item.GetAttribute("Type");
					member.Comment = item.GetAttribute("Comment");
					member.Type = GetDataTypeNo(member.TypeName);
					object address;
					if (log == null) member.Info1 = uint.Parse(item.GetAttribute("Info1"));
					else if (NewTagInfoHelper().ImportMember(reader, elements, member.Name, out address))
					{
						member.Info1 = (uint)memberAddresses.Add(address);
						members.Add(member);
					}
					if (type.MemberList != null) type.MemberList.Add(member);
				}
				dataTypes.Add(type);
			}
			foreach (XmlElement element in root.SelectNodes("Tag"))
			{
				TagInfo tag = NewTagInfoHelper();
				Hashtable attributes = new Hashtable();
				foreach (XmlAttribute attribute in element.Attributes) attributes[attribute.Name.ToUpperInvariant()] = attribute.Value;
				object address;
				if (log == null)
				{
					tag.Name = element.GetAttribute("Name");
					tag.TypeName = element.GetAttribute("Type");
					tag.Comment = element.GetAttribute("Comment");
					tag.Info1 = uint.Parse(element.GetAttribute("Info1"));
				}
				else if (!tag.ImportHelper(attributes, ElementList.Of(element), out address))
				{
					log.AddLog(ImportLog.DataKind.Tag, LogList.LogKind.Error, element.GetAttribute("Name"), "The tag has no address.");
					log[ImportLog.DataKind.Tag].ErrorCount++;
					continue;
				}
				else addresses.Add(address);
				tags.Add(tag);
			}
			foreach (TagInfo member in members) member.Info1 += (uint)addresses.Count;
			addresses.AddRange(memberAddresses);
		}

		/// <summary>Stores the file: its definitions, then its address information.</summary>
		public void Save(string path)
		{
			StringBuilder xml = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(xml)) WriteXml(writer, false);
			byte[] buffer = new byte[0];
			int pos = 0;
			foreach (object info in AddressInfo) pos += SaveAddressInfo(info, ref buffer, pos);
			using (BinaryWriter writer = new BinaryWriter(File.Create(path), Encoding.UTF8))
			{
				writer.Write(xml.ToString());
				writer.Write(AddressInfo.Count == 0 ? (byte)0 : GetAddressInfoSize());
				writer.Write((uint)AddressInfo.Count);
				writer.Write(pos);
				writer.Write(buffer, 0, pos);
			}
		}

		public void Load(string path)
		{
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path), Encoding.UTF8))
			{
				XmlDocument document = new XmlDocument();
				document.LoadXml(reader.ReadString());
				Name = document.DocumentElement.GetAttribute("Name");
				Model = ushort.Parse(document.DocumentElement.GetAttribute("Model"));
				ArrayList dataTypes = new ArrayList(), tags = new ArrayList();
				ReadXml(document.DocumentElement, null, dataTypes, tags, new ArrayList());
				DataTypes.AddRange(dataTypes);
				foreach (TagInfo tag in tags)
				{
					tag.Type = GetDataTypeNo(tag.TypeName);
					GetTagInfoList((TagDataType.TypeID)tag.Type).Add(tag);
				}
				byte size = reader.ReadByte();
				uint count = reader.ReadUInt32();
				int length = reader.ReadInt32();
				byte[] buffer = reader.ReadBytes(length);
				LoadAddressInfo(size, count, ref buffer, 0, (uint)length);
			}
		}

		public void Export(string path)
		{
			using (XmlWriter writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = true })) WriteXml(writer, true);
		}

		public ImportLog ImportXml(string path)
		{
			ImportLog log = new ImportLog(ImportLog.WorkKind.Import, path);
			ArrayList dataTypes = new ArrayList(), tags = new ArrayList(), addresses = new ArrayList();
			try
			{
				XmlDocument document = new XmlDocument();
				document.Load(path);
				ReadXml(document.DocumentElement, log, dataTypes, tags, addresses);
			}
			catch (Exception exception)
			{
				log.FatalError = TagDef.GetErrorCodeFromErrorException(exception);
				return log;
			}
			return ImportData(log, dataTypes, GetImportAddressList(dataTypes, tags, ScopeList, addresses), tags, addresses);
		}

		/// <summary>Takes the data types and tags that an import read or analysed.</summary>
		public ImportLog ImportData(ImportLog log, ArrayList DataTypeList, ArrayList TagAddrList, ArrayList TagList, ArrayList AddrInfoList)
		{
			ArrayList pending = new ArrayList(DataTypeList);
			for (bool progress = true; progress; )
			{
				progress = false;
				foreach (TagDataType type in pending.ToArray())
				{
					if (DataTypes[type.Name] != null || type.Check(this) != null || ValidAddressInfo(type, AddrInfoList) != 0) continue;
					DataTypes.Add(type);
					AddAddressInfoHelper(type, AddrInfoList);
					log.AddLog(ImportLog.DataKind.DataType, LogList.LogKind.Info, type.Name, "Imported.");
					log[ImportLog.DataKind.DataType].SuccessCount++;
					pending.Remove(type);
					progress = true;
				}
			}
			foreach (TagDataType type in pending)
			{
				string reason = DataTypes[type.Name] != null ? "The data type exists already." : type.Check(this) ?? "invalid member address";
				log.AddLog(ImportLog.DataKind.DataType, LogList.LogKind.Error, type.Name, reason);
				log[ImportLog.DataKind.DataType].ErrorCount++;
			}
			foreach (TagInfo tag in TagList)
			{
				object address = GetAddressInfo(tag, TagAddrList);
				tag.Type = GetDataTypeNo(tag.TypeName);
				uint ret = ValidAddressInfo(tag, address) ? AddTagInfo(tag, address, true) : (uint)ERRORCODE.ERR_INVALID_ADDRESS;
				log.AddLog(ImportLog.DataKind.Tag, ret == 0 ? LogList.LogKind.Info : LogList.LogKind.Error, tag.Name, ret == 0 ? "Imported." : "Refused (" + ret + ").");
				if (ret == 0) log[ImportLog.DataKind.Tag].SuccessCount++;
				else log[ImportLog.DataKind.Tag].ErrorCount++;
			}
			return log;
		}
		#endregion
	}

	/// <summary>The elements below one element, by their path in upper case (members by their name).</summary>
	public class ElementList : Hashtable
	{
		public static ElementList Of(XmlElement element)
		{
			ElementList list = new ElementList();
			list.Add(element, "");
			return list;
		}

		private void Add(XmlElement parent, string prefix)
		{
			foreach (XmlNode node in parent.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null) continue;
				string key = prefix + (child.HasAttribute("Name") ? child.GetAttribute("Name") : child.Name).ToUpperInvariant();
				this[key] = child.InnerText;
				Add(child, key + "/");
			}
		}
	}

	public class XmlTagDataReader
	{
		public static string GetValueFromElementData(object data) { return data as string; }
	}

	public class XmlTagDataWriter
	{
		private readonly XmlWriter _writer;

		public XmlTagDataWriter(XmlWriter writer) { _writer = writer; }

		public void WriteElementString(string name, string value) { _writer.WriteElementString(name, value); }
	}

	/// <summary>The tag data of a driver: the project's tag files, by model.</summary>
	public abstract class DriverTagData
	{
		protected bool _UseUnicode;

		public DriverTagData(uint MyPlcCode, bool UseUnicode, IDriverProperty dp)
		{
			PlcCode = MyPlcCode;
			_UseUnicode = UseUnicode;
			DriverProperty = dp;
		}

		public uint PlcCode { get; }
		public IDriverProperty DriverProperty { get; }
		public IDriverAPIs DriverAPIs { get; set; }
		public string Folder { get; set; }
		public SortedList TagFiles { get; } = new SortedList();

		public abstract TagFile NewTagFileHelper();

		public bool SetTagFile(TagFile file)
		{
			if (TagFiles.ContainsKey((int)file.Model)) return false;
			foreach (TagFile other in TagFiles.Values)
			{
				if (string.Equals(other.Name, file.Name, StringComparison.OrdinalIgnoreCase)) return false;
			}
			if (file.DriverAPIs == null) file.DriverAPIs = DriverAPIs;
			TagFiles[(int)file.Model] = file;
			return true;
		}

		public void Load()
		{
			foreach (string path in Directory.GetFiles(Folder, "*.tag"))
			{
				TagFile file = NewTagFileHelper();
				file.DriverAPIs = DriverAPIs;
				file.Load(path);
				SetTagFile(file);
			}
		}

		public void Save()
		{
			if (Folder == null) return;
			foreach (string path in Directory.GetFiles(Folder, "*.tag")) File.Delete(path);
			foreach (TagFile file in TagFiles.Values) file.Save(Path.Combine(Folder, file.Model.ToString("D5") + ".tag"));
		}
	}
}
