// Stand-in for the host editor's driver base library (not the host itself): the driver
// property base, the driver API of one driver's settings, and the tag manager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.Util;

namespace BradeVel.BaseClasses.EditDriver
{
	public interface IDriverControl
	{
		uint DoDataExchange(bool bSave);
	}

	public interface IDriverAPIs
	{
		object this[string key] { get; set; }
		uint StringToDeviceItem(ushort model, string address, out byte[] item, bool isBit);
		uint DeviceItemToString(ushort model, byte[] item, out string address, bool isBit);
		uint GetDefaultAddress(ushort model, byte groupType, out byte[] item);
	}

	public interface IDriverProperty
	{
		TagManager TagManager { get; }
		DriverTagData NewDriverTagDataHelper();
		IDriverAPIs DriverAPIs(uint DriverID);
	}

	/// <summary>The settings of one driver (key=value, keys without case) as the host keeps them.</summary>
	public class SettingsAPIs : IDriverAPIs
	{
		private readonly Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly List<string> _order = new List<string>();

		public object this[string key]
		{
			get { string v; return _values.TryGetValue(key, out v) ? v : null; }
			set
			{
				if (!_values.ContainsKey(key)) _order.Add(key);
				_values[key] = value == null ? null : value.ToString();
			}
		}

		public static SettingsAPIs Load(string path)
		{
			SettingsAPIs api = new SettingsAPIs();
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				int pos = line.IndexOf('=');
				if (pos > 0) api[line.Substring(0, pos).Trim()] = line.Substring(pos + 1).Trim();
			}
			return api;
		}

		public void Save(string path)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string key in _order) sb.Append(key).Append('=').Append(_values[key]).Append('\n');
			File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
		}

		public Dictionary<string, string> Snapshot()
		{
			return new Dictionary<string, string>(_values, StringComparer.OrdinalIgnoreCase);
		}

		public uint StringToDeviceItem(ushort model, string address, out byte[] item, bool isBit)
		{
			return DeviceAddress.Parse(model, address, isBit, out item);
		}

		public uint DeviceItemToString(ushort model, byte[] item, out string address, bool isBit)
		{
			return DeviceAddress.Format(model, item, isBit, out address);
		}

		public uint GetDefaultAddress(ushort model, byte groupType, out byte[] item)
		{
			return DeviceAddress.Parse(model, groupType == 1 ? (model & 0x3F) == 0 ? "0" : "R0" : "DM0", groupType == 1, out item);
		}
	}

	/// <summary>Keeps the tag data of the drivers and the capacity of the tag area.</summary>
	public class TagManager
	{
		private readonly Hashtable _tagData = new Hashtable();

		public uint MaxTagDataSize { get; private set; } = 0x00400000;

		public void SetMaxTagDataSize(uint size)
		{
			MaxTagDataSize = size;
		}

		public void SetTagData(uint plcCode, DriverTagData data)
		{
			_tagData[plcCode] = data;
		}

		public DriverTagData GetTagData(uint plcCode)
		{
			return (DriverTagData)_tagData[plcCode];
		}

		public bool IsTagPLCType(uint plcCode, ushort model)
		{
			DriverTagData data = GetTagData(plcCode);
			return data != null && data.TagFiles.ContainsKey((int)model);
		}

		public TagFile GetTagFile(ushort model)
		{
			foreach (DriverTagData data in _tagData.Values)
			{
				if (data.TagFiles.ContainsKey((int)model)) return (TagFile)data.TagFiles[(int)model];
			}
			return null;
		}
	}

	public class DriverProperty : IDriverProperty
	{
		private readonly Hashtable _apis = new Hashtable();

		public uint MyPlcCode { get; set; } = 1;
		public TagManager TagManager { get; } = new TagManager();

		public void SetDriverAPIs(uint DriverID, IDriverAPIs api)
		{
			_apis[DriverID] = api;
		}

		public IDriverAPIs DriverAPIs(uint DriverID)
		{
			return (IDriverAPIs)_apis[DriverID];
		}

		public uint GetPlcCode(uint DriverID)
		{
			return MyPlcCode;
		}

		/// <summary>The project's setting "supporttagimport" (1: the host imports tag data for this driver).</summary>
		public bool SupportTagImport(uint DriverID)
		{
			object value = DriverAPIs(DriverID)["supporttagimport"];
			return value != null && value.ToString() == "1";
		}

		public virtual IDriverControl NewGUI(uint DriverID, string Group) { return null; }
		public virtual uint InQuiry(uint DriverID, string Key) { return 0; }
		public virtual object GetPropertySummary(uint DriverID, string strKey) { return null; }
		public virtual object GetPropertyName(uint DriverID) { return null; }
		public virtual object GetPropertyMakerName(uint DriverID) { return null; }
		public virtual DriverTagData NewDriverTagDataHelper() { return null; }
	}

	public class AddressInformation
	{
		public ushort Model { get; set; }
		public string Name { get; set; }
	}

	/// <summary>The addresses of a project that name tags of one PLC type.</summary>
	public class UsingTagInfomation
	{
		private AddressInformation[] _informations;

		public UsingTagInfomation(DriverTagData tagData, string plcName, AddressInformation[] informations)
		{
			TagData = tagData;
			PlcName = plcName;
			_informations = informations ?? new AddressInformation[0];
		}

		public DriverTagData TagData { get; }
		public string PlcName { get; }

		public AddressInformation[] GetAddressList() { return _informations; }
		public void SetAddressInfo(AddressInformation[] informations) { _informations = informations; }
	}
}

namespace BradeVel.BaseClasses.Util
{
	/// <summary>
	/// Device items of the runtime: [0] bit number + 1 (0: none), [1] read size, [2..3] device code
	/// (low byte first), [4..7] address number.
	/// </summary>
	public static class DeviceAddress
	{
		private static readonly string[] Names = { "DM", "TM", "CM", "Z", "EM", "FM", "ZF", "W", "VM", "TC", "CC", "TS", "CS", "TRM", "CTH", "CTC", "R", "MR", "LR", "CR", "B", "VB", "T", "C" };
		private static readonly int[] Codes = { 0, 1, 2, 3, 16, 17, 18, 19, 20, 96, 97, 98, 99, 100, 101, 102, 128, 130, 132, 138, 139, 140, 224, 225 };

		public static uint Parse(ushort model, string address, bool isBit, out byte[] item)
		{
			item = new byte[8];
			if (string.IsNullOrEmpty(address)) return 1;
			int len = 0;
			while (len < address.Length && char.IsLetter(address[len])) len++;
			string prefix = address.Substring(0, len).ToUpperInvariant();
			int code;
			if (prefix.Length == 0)
			{
				if ((model & 0x3F) != 0) return 2;
				code = 128;
			}
			else if (prefix == "CTC" && isBit) code = 226;
			else
			{
				int index = Array.IndexOf(Names, prefix);
				if (index < 0) return 2;
				code = Codes[index];
			}
			string[] parts = address.Substring(len).Split('.');
			uint number, bit = 0;
			if (parts.Length > 2 || !uint.TryParse(parts[0], out number)) return 3;
			if (parts.Length == 2 && (!uint.TryParse(parts[1], out bit) || bit > 15)) return 3;
			item[0] = (byte)(parts.Length == 2 ? bit + 1 : 0);
			item[1] = (byte)(isBit ? 1 : 3);
			item[2] = (byte)(code & 0xFF);
			item[3] = (byte)(code >> 8);
			BitConverter.GetBytes(number).CopyTo(item, 4);
			return 0;
		}

		public static uint Format(ushort model, byte[] item, bool isBit, out string address)
		{
			address = null;
			if (item == null || item.Length < 8) return 1;
			int code = item[2] | (item[3] << 8);
			string prefix;
			if (code == 226) prefix = "CTC";
			else if (code == 103) prefix = "Z";
			else
			{
				int index = Array.IndexOf(Codes, code);
				if (index < 0) return 2;
				prefix = Names[index];
			}
			if (code == 128 && (model & 0x3F) == 0) prefix = "";
			address = prefix + BitConverter.ToUInt32(item, 4) + (item[0] != 0 ? "." + (item[0] - 1) : "");
			return 0;
		}
	}
}
