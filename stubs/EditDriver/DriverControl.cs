// Stand-in for the host editor's driver base library (not the host itself): the setting screen
// base with its data exchange, summary and default values, and the base port, device and IP
// address screens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>The driver API as a screen uses it (ref forms).</summary>
	public class ControlAPIs
	{
		private readonly IDriverAPIs _api;

		public ControlAPIs(IDriverAPIs api) { _api = api; }

		public object this[string key]
		{
			get { return _api[key]; }
			set { _api[key] = value; }
		}

		public uint StringToDeviceItem(ushort model, string address, ref byte[] item, bool isBit)
		{
			return _api.StringToDeviceItem(model, address, out item, isBit);
		}

		public uint DeviceItemToString(ushort model, byte[] item, ref string address, bool isBit)
		{
			return _api.DeviceItemToString(model, item, out address, isBit);
		}

		public uint GetDefaultAddress(ushort model, byte groupType, ref byte[] item)
		{
			return _api.GetDefaultAddress(model, groupType, out item);
		}
	}

	public class DriverControl : UserControl, IDriverControl
	{
		protected ControlAPIs m_api;
		protected bool m_IsSummary;
		protected string m_strSummary = "";
		protected Hashtable m_TitleTbl = new Hashtable(StringComparer.OrdinalIgnoreCase);
		protected Hashtable m_FooterTbl = new Hashtable(StringComparer.OrdinalIgnoreCase);
		protected ResourceManager m_rmString = new ResourceManager("BradeVel.BaseClasses.Strings", typeof(DriverControl).Assembly);
		private IDriverAPIs _api;
		private Dictionary<string, string> _startValues;

		public string Group { get; set; }
		public TagManager TagManager { get; set; }

		public IDriverAPIs DriverAPIs
		{
			get { return _api; }
			set
			{
				_api = value;
				m_api = new ControlAPIs(value);
				SettingsAPIs settings = value as SettingsAPIs;
				_startValues = settings == null ? null : settings.Snapshot();
			}
		}

		public virtual uint DoDataExchange(bool bSave) { return 0; }
		public virtual void ControlInitialize(string strGroup, ushort usModel, string strAddress) { }
		public virtual bool NeedObtainAddressName() { return false; }
		public virtual uint NotifyUsingAddressName(string plcName, AddressInformation[] informations) { return 0; }

		public string GetSummary()
		{
			m_IsSummary = true;
			m_strSummary = "";
			try
			{
				DoDataExchange(false);
			}
			finally
			{
				m_IsSummary = false;
			}
			return m_strSummary;
		}

		public virtual void AddSummary(string strTitle, string strValue)
		{
			if (m_strSummary.Length > 0) m_strSummary += ",";
			m_strSummary += (m_TitleTbl[strTitle] ?? strTitle) + "=" + strValue + m_FooterTbl[strTitle];
		}

		/// <summary>The setting of the key as text ("" when it is not set).</summary>
		protected string Value(string key)
		{
			object value = m_api[key];
			return value == null ? "" : value.ToString();
		}

		public void DDX_Text(bool bSave, Control control, string key)
		{
			NumericUpDown updown = control as NumericUpDown;
			if (bSave)
			{
				m_api[key] = updown != null ? updown.Value.ToString() : control.Text;
				return;
			}
			decimal number;
			if (updown == null) control.Text = Value(key);
			else if (decimal.TryParse(Value(key), out number)) updown.Value = Math.Min(updown.Maximum, Math.Max(updown.Minimum, number));
			if (m_IsSummary) AddSummary(key, updown != null ? updown.Value.ToString() : control.Text);
		}

		public void DDX_Check(bool bSave, CheckBox check, string key)
		{
			if (bSave)
			{
				m_api[key] = check.Checked ? "1" : "0";
				return;
			}
			check.Checked = Value(key) == "1";
			if (m_IsSummary) AddSummary(check.Text, check.Checked ? "ON" : "OFF");
		}

		public void DDX_Radio(bool bSave, RadioButton radio, string key, string value)
		{
			if (bSave)
			{
				if (radio.Checked) m_api[key] = value;
				return;
			}
			radio.Checked = Value(key) == value;
			if (m_IsSummary && radio.Checked) AddSummary(key, radio.Text);
		}

		public void DDX_Combo(bool bSave, string controlName, string key, string[] values)
		{
			ComboBox combo = (ComboBox)ControlGet(controlName);
			if (bSave)
			{
				if (combo.SelectedIndex >= 0) m_api[key] = values[combo.SelectedIndex];
				return;
			}
			combo.SelectedIndex = Array.IndexOf(values, Value(key));
			if (m_IsSummary) AddSummary(key, combo.Text);
		}

		public Control ControlGet(string name)
		{
			Control[] found = Controls.Find(name, true);
			return found.Length == 0 ? null : found[0];
		}

		public uint SetDefaultValue()
		{
			if (_startValues != null)
			{
				foreach (KeyValuePair<string, string> pair in _startValues) m_api[pair.Key] = pair.Value;
			}
			return DoDataExchange(false);
		}

		public uint SetDefaultValue(bool bConfirm)
		{
			return SetDefaultValue(bConfirm, Text);
		}

		public virtual uint SetDefaultValue(bool bConfirm, string strTitle)
		{
			if (bConfirm && MessageBox.Show(this, m_rmString.GetString("QuestionDefault"), strTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
			{
				return uint.MaxValue;
			}
			return SetDefaultValue();
		}

		public void ShowRangeError(string range)
		{
			MessageBox.Show(this, string.Format(m_rmString.GetString("RangeError"), range), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>Adds a label and a control in the next row of a base screen.</summary>
		protected T AddRow<T>(string title, T control, string name) where T : Control
		{
			int top = 8 + Controls.Count / 2 * 28;
			Controls.Add(new Label { Text = title, Location = new Point(8, top + 3), AutoSize = true });
			control.Name = name;
			control.Location = new Point(160, top);
			Controls.Add(control);
			return control;
		}
	}

	/// <summary>Edits a dotted IPv4 address.</summary>
	public class IPControl : TextBox
	{
		public override string Text
		{
			get { return base.Text; }
			set
			{
				System.Net.IPAddress address;
				base.Text = System.Net.IPAddress.TryParse(value ?? "", out address) && address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork ? address.ToString() : "0.0.0.0";
			}
		}
	}

	public class PortLANControl : DriverControl
	{
		public enum enMode { TcpOnly, UdpOnly, TcpUdp }

		public enMode TcpMode { get; set; }

		public PortLANControl()
		{
			AddRow("Auto", new CheckBox { Text = "Auto" }, "chAutoAlloc");
			AddRow("Local port", new NumericUpDown { Maximum = 65535 }, "udMyPort");
			AddRow("Timeout", new NumericUpDown { Maximum = 127 }, "udTimeout");
			AddRow("Retry", new NumericUpDown { Maximum = 255 }, "udRetry");
			AddRow("Send wait", new NumericUpDown { Maximum = 255 }, "udTxWait");
			m_TitleTbl["[lan],myport"] = "Local port";
			m_TitleTbl["[lan],timeout"] = "Timeout";
			m_TitleTbl["[lan],retry"] = "Retry";
			m_TitleTbl["[lan],txwait"] = "Send wait";
			m_FooterTbl["[lan],timeout"] = "s";
			m_FooterTbl["[lan],txwait"] = "ms";
		}
	}

	public class DeviceControl : DriverControl
	{
		protected Hashtable m_Tbl;

		public DeviceControl()
		{
			AddRow("Device", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, "ComboDeviceType");
			AddRow("Address", new TextBox(), "EditAddress");
		}

		/// <summary>The plain address box takes the bit separator as it is typed.</summary>
		public void SetSeparator(string separator) { }

		public override uint DoDataExchange(bool bSave)
		{
			ComboBox device = (ComboBox)ControlGet("ComboDeviceType");
			TextBox address = (TextBox)ControlGet("EditAddress");
			if (bSave)
			{
				string typed = (device.Text == "..." ? "" : device.Text) + address.Text;
				byte[] item = null;
				if (m_api.StringToDeviceItem(Convert.ToUInt16(Value("dev,model")), typed, ref item, Group == "guibitdevice") != 0)
				{
					MessageBox.Show(this, string.Format(m_rmString.GetString("AddressError"), typed), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return uint.MaxValue;
				}
				m_api["dev,address"] = typed;
				return 0;
			}
			string text = Value("dev,address");
			int len = 0;
			while (len < text.Length && char.IsLetter(text[len])) len++;
			device.Text = len == 0 ? "..." : text.Substring(0, len);
			address.Text = text.Substring(len);
			return 0;
		}
	}
}
