/*
 * Lets the user edit the node settings for the PLC connection: series, destination IP address and
 * port, read-modify-write mode, and an optional tag file. DoDataExchange is the single entry point
 * for both loading (bSave false) and saving (bSave true). It runs the RMW radios, then the model
 * and tag file through DDX_SelectedTag, then the XML capacity limits, then the IP address and
 * port. On save it also builds the C0–C3 channel strings from the hex-converted address and port.
 * The node's "model" value is shared state that several steps read and rewrite in turn. It packs
 * the series index, RMW flag, tag-support flag and tag-file index into one number.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.KEY_KETH
{
	public class MachineLANControl_TAG : BradeVel.BaseClasses.EditDriver.DriverControl
	{
		#region controls
		private BradeVel.BaseClasses.EditDriver.IPControl ipControl;
		private System.Windows.Forms.Button bnDefault;
		private System.Windows.Forms.NumericUpDown udDestPortNo;
		private System.Windows.Forms.Label lbDestPortNo;
		private System.Windows.Forms.Label lbDestIpAddress;
		private Label lbSeries;
		private ComboBox cbSeries;
		private Label lbWarning;
		private KEY_KETH_SelectTagControl KEY_KETH_SelectTagControl;
		private System.ComponentModel.IContainer components;
		private Label label1;
		private GroupBox grRMWMode;
		private Label lbRMWWarning;
		private RadioButton rdRMWON;
		private RadioButton rdRMWOFF;
		private Label lbRMWMode;
		#endregion

		private uint _MyPlcCode=0;
		protected UInt16 _InitModel = 0;
		protected UInt16 _CurrentModel = 0;
		private BradeVel.BaseClasses.EditDriver.IDriverProperty _DrvProp;

		/// <summary>
		/// Bit layout of a model code: bits 0–5 hold the series index, 0x40 marks RMW on, 0x80
		/// marks tag support, and bits 8 and up hold the tag-file number (at most 32).
		/// </summary>
		public const int KEY_KETH_MODEL_TAG_SUPPORT_MASK	= 0x80;
		public const int KEY_KETH_TAG_FILE_COUNT_MAX		= 32;
		public const int KEY_KETH_PLC_MODEL_RMW_MODE_MASK	= 0x40;
		public const int KEY_KETH_PLC_MODEL_SERIES_MASK		= 0x3F;

		/// <summary>
		/// Values 0–3 match the four cbSeries item indexes; PLC_UNKNOWN has no combo item.
		/// </summary>
		public enum DRV_KEY_KETH_PLC_SERIES_TYPE
		{
			PLC_KEY_KV700_1000 = 0,
			PLC_KEY_KV3000_5000 = 1,
			PLC_KEY_KVNano = 2,
			PLC_KEY_KVX300_500 = 3,
			PLC_UNKNOWN = 4,
		};

		public MachineLANControl_TAG(BradeVel.BaseClasses.EditDriver.IDriverProperty DrvProp, uint MyPlcCode):base()
		{
			InitializeComponent();
			Group = "guimachinelan";
			// Maps each api key to its label text, so messages and summaries can show the
			// on-screen caption for a setting.
			m_TitleTbl[string.Format("[node],{0}", "model")] = lbSeries.Text;
			m_TitleTbl[string.Format("[node],{0}", "ipaddress")] = lbDestIpAddress.Text;
			m_TitleTbl[string.Format("[node],{0}", "portno")] = lbDestPortNo.Text;
			m_TitleTbl[string.Format("[node],{0}", "rmwmode")] = lbRMWMode.Text;

			this.KEY_KETH_SelectTagControl.NewClicked += new System.EventHandler(this.NewClicked);

			_DrvProp = DrvProp;
			_MyPlcCode = MyPlcCode;

			// Pins the default button to the bottom-right corner of the control's current size.
			Point nowPosition = new Point(this.Size.Width-this.bnDefault.Size.Width, this.Size.Height-this.bnDefault.Size.Height);
			this.bnDefault.Location = nowPosition;
		}

		/// <summary>
		/// Dispose
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region InitializeComponent
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MachineLANControl_TAG));
			this.ipControl = new BradeVel.BaseClasses.EditDriver.IPControl();
			this.bnDefault = new System.Windows.Forms.Button();
			this.udDestPortNo = new System.Windows.Forms.NumericUpDown();
			this.lbDestPortNo = new System.Windows.Forms.Label();
			this.lbDestIpAddress = new System.Windows.Forms.Label();
			this.lbSeries = new System.Windows.Forms.Label();
			this.cbSeries = new System.Windows.Forms.ComboBox();
			this.lbWarning = new System.Windows.Forms.Label();
			this.KEY_KETH_SelectTagControl = new BradeVel.Drivers.KEY_KETH.KEY_KETH_SelectTagControl();
			this.label1 = new System.Windows.Forms.Label();
			this.grRMWMode = new System.Windows.Forms.GroupBox();
			this.lbRMWWarning = new System.Windows.Forms.Label();
			this.rdRMWON = new System.Windows.Forms.RadioButton();
			this.rdRMWOFF = new System.Windows.Forms.RadioButton();
			this.lbRMWMode = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.udDestPortNo)).BeginInit();
			this.grRMWMode.SuspendLayout();
			this.SuspendLayout();
			// 
			// ipControl
			// 
			resources.ApplyResources(this.ipControl, "ipControl");
			this.ipControl.Name = "ipControl";
			// 
			// bnDefault
			// 
			resources.ApplyResources(this.bnDefault, "bnDefault");
			this.bnDefault.Name = "bnDefault";
			this.bnDefault.Click += new System.EventHandler(this.bnDefault_Click);
			// 
			// udDestPortNo
			// 
			resources.ApplyResources(this.udDestPortNo, "udDestPortNo");
			this.udDestPortNo.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.udDestPortNo.Minimum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
			this.udDestPortNo.Name = "udDestPortNo";
			this.udDestPortNo.Value = new decimal(new int[] {
            1024,
            0,
            0,
            0});
			// 
			// lbDestPortNo
			// 
			resources.ApplyResources(this.lbDestPortNo, "lbDestPortNo");
			this.lbDestPortNo.Name = "lbDestPortNo";
			// 
			// lbDestIpAddress
			// 
			resources.ApplyResources(this.lbDestIpAddress, "lbDestIpAddress");
			this.lbDestIpAddress.Name = "lbDestIpAddress";
			// 
			// lbSeries
			// 
			resources.ApplyResources(this.lbSeries, "lbSeries");
			this.lbSeries.Name = "lbSeries";
			// 
			// cbSeries
			// 
			this.cbSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbSeries, "cbSeries");
			this.cbSeries.Items.AddRange(new object[] {
            resources.GetString("cbSeries.Items"),
            resources.GetString("cbSeries.Items1"),
            resources.GetString("cbSeries.Items2"),
            resources.GetString("cbSeries.Items3")});
			this.cbSeries.Name = "cbSeries";
			this.cbSeries.SelectedIndexChanged += new System.EventHandler(this.cbSeries_SelectedIndexChanged);
			// 
			// lbWarning
			// 
			resources.ApplyResources(this.lbWarning, "lbWarning");
			this.lbWarning.Name = "lbWarning";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// grRMWMode
			// 
			this.grRMWMode.Controls.Add(this.lbRMWWarning);
			this.grRMWMode.Controls.Add(this.rdRMWON);
			this.grRMWMode.Controls.Add(this.rdRMWOFF);
			this.grRMWMode.Controls.Add(this.lbRMWMode);
			resources.ApplyResources(this.grRMWMode, "grRMWMode");
			this.grRMWMode.Name = "grRMWMode";
			this.grRMWMode.TabStop = false;
			// 
			// lbRMWWarning
			// 
			resources.ApplyResources(this.lbRMWWarning, "lbRMWWarning");
			this.lbRMWWarning.Name = "lbRMWWarning";
			// 
			// rdRMWON
			// 
			resources.ApplyResources(this.rdRMWON, "rdRMWON");
			this.rdRMWON.Name = "rdRMWON";
			this.rdRMWON.TabStop = true;
			this.rdRMWON.UseVisualStyleBackColor = true;
			// 
			// rdRMWOFF
			// 
			resources.ApplyResources(this.rdRMWOFF, "rdRMWOFF");
			this.rdRMWOFF.Name = "rdRMWOFF";
			this.rdRMWOFF.TabStop = true;
			this.rdRMWOFF.UseVisualStyleBackColor = true;
			// 
			// lbRMWMode
			// 
			resources.ApplyResources(this.lbRMWMode, "lbRMWMode");
			this.lbRMWMode.Name = "lbRMWMode";
			// 
			// KEY_KETH_SelectTagControl
			// 
			this.KEY_KETH_SelectTagControl.CanEditTagData = null;
			this.KEY_KETH_SelectTagControl.EditClicked = null;
			resources.ApplyResources(this.KEY_KETH_SelectTagControl, "KEY_KETH_SelectTagControl");
			this.KEY_KETH_SelectTagControl.Name = "KEY_KETH_SelectTagControl";
			this.KEY_KETH_SelectTagControl.NewClicked = null;
			this.KEY_KETH_SelectTagControl.SelectedTagDataListSelectedIndexChange = null;
			this.KEY_KETH_SelectTagControl.UseTag = false;
			this.KEY_KETH_SelectTagControl.UseTagDataCheckedChange = null;
			this.KEY_KETH_SelectTagControl.ViewMode = false;
			// 
			// MachineLANControl_TAG
			// 
			this.Controls.Add(this.grRMWMode);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.KEY_KETH_SelectTagControl);
			this.Controls.Add(this.lbWarning);
			this.Controls.Add(this.cbSeries);
			this.Controls.Add(this.lbSeries);
			this.Controls.Add(this.ipControl);
			this.Controls.Add(this.bnDefault);
			this.Controls.Add(this.udDestPortNo);
			this.Controls.Add(this.lbDestPortNo);
			this.Controls.Add(this.lbDestIpAddress);
			resources.ApplyResources(this, "$this");
			this.Name = "MachineLANControl_TAG";
			((System.ComponentModel.ISupportInitialize)(this.udDestPortNo)).EndInit();
			this.grRMWMode.ResumeLayout(false);
			this.grRMWMode.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		#region Data Exchange
		private void updatePLCseries(bool bSave)
		{
			string apiKey = string.Format("[node],{0}", "model");
			DDX_Combo(bSave, "cbSeries", apiKey, new String[]{"0000","0001","0002","0003"});
		}
		/// <summary>
		/// Loads or saves the model code and the tag-file selection; returns 0xffff when a save
		/// must stop, otherwise 0.
		/// </summary>
		private uint DDX_SelectedTag(bool bSave)
		{
			if (bSave)
			{
				// 機種コードを保存する
				if (this.KEY_KETH_SelectTagControl.UseTag)
				{
					if (this.KEY_KETH_SelectTagControl.UseTagData)
					{
						UInt16 TagInfomationModel = this.KEY_KETH_SelectTagControl.GetSelectedTagModel();
						// The chosen tag file's series bits must equal the combo index; for
						// example, model 0x2C1 has series 1 and only passes when cbSeries shows
						// index 1.
						if (cbSeries.SelectedIndex != (TagInfomationModel&KEY_KETH_PLC_MODEL_SERIES_MASK))
						{
							// エラー
							string error = TagData.KEY_KETH_TAG_Def.GetString("MSG_DIFFERENT_TAG_FILE");
							DialogResult result = System.Windows.Forms.MessageBox.Show(this.FindForm(), error, TagData.KEY_KETH_TAG_Def.GetString("MSG_CHOOSE_TAG_FILE"), MessageBoxButtons.OK, MessageBoxIcon.Question);
							if( result == DialogResult.OK )
							{
								// Returning 0xffff makes DoDataExchange stop before the IP and
								// port are written.
								return 0xffff;
							}
						}

						bool NowChange = this.KEY_KETH_SelectTagControl.RemoveUnuseTagData();

						int Status = this.KEY_KETH_SelectTagControl.GetChangeStatus();

						// If the tag file still carries the model loaded at start and the tag
						// control reports a change status, that status is stored as the model;
						// otherwise the tag file's own model code is stored as a four-digit
						// decimal string.
						if (_InitModel == TagInfomationModel && Status != 0)
						{
							m_api[string.Format("[node],{0}", "model")] = Status;
						}
						else if (this.KEY_KETH_SelectTagControl.UseTagData)
						{
							m_api[string.Format("[node],{0}", "model")] = string.Format("{0:0000}",TagInfomationModel);
						}

						// When unused tag data was removed, every address entry is re-stamped with
						// the tag model and its parentheses become brackets before the list is
						// stored back.
						if (NowChange)
						{
							AddressInformation[] infomations = this.KEY_KETH_SelectTagControl.UsingTagInfo.GetAddressList();
							foreach (AddressInformation info in infomations)
							{
								info.Model = TagInfomationModel;

								// 丸カッコを角カッコに変換する
								if (info.Name[info.Name.Length-1] == ')')
								{
									// Finds the last '(' scanning from the end, so "D(3)" becomes
									// "D[3]".
									int pos = 0;
									for (int loop=info.Name.Length-1;loop>0;loop--)
									{
										if (info.Name[loop] == '(')
										{
											pos = loop;
											break;
										}
									}
									Char[] words = info.Name.ToCharArray();
									words[info.Name.Length-1] = ']';
									words[pos] = '[';
									info.Name = new String(words);
								}
								// Matches names where a ')' is followed by a '.' and then text
								// with no ')' or ']'; for "A(1).B" the backward scan sets pos1=3
								// and pos2=1, giving "A[1].B".
								string pattern = @"^.*\)\.[^)\]]*$";
								if (Regex.IsMatch(info.Name, pattern))
								{
									int pos1 = 0;
									int pos2 = 0;
									for (int loop=info.Name.Length-1;loop>0;loop--)
									{
										if (info.Name[loop] == ')')
										{
											pos1 = loop;
										}
										else if (info.Name[loop] == '(')
										{
											pos2 = loop;
											break;
										}
									}
									Char[] words = info.Name.ToCharArray();
									words[pos1] = ']';
									words[pos2] = '[';
									info.Name = new String(words);
								}
							}
							this.KEY_KETH_SelectTagControl.UsingTagInfo.SetAddressInfo(infomations);
						}
						this.KEY_KETH_SelectTagControl.SaveTagFile();
					}
				}
				else
				{
					this.KEY_KETH_SelectTagControl.RemoveUnuseTagData();
					this.KEY_KETH_SelectTagControl.SaveTagFile();
					// 機種コードを保存する
					UInt16 model = (UInt16)cbSeries.SelectedIndex;
					// Without a tag file, the model is the series index plus 0x40 when RMW is on;
					// series 2 with RMW gives 66, stored as "0066".
					if (this.rdRMWON.Checked)
					{
						model += KEY_KETH_PLC_MODEL_RMW_MODE_MASK;
					}
					m_api[string.Format("[node],{0}", "model")] = string.Format("{0:0000}",model);
				}
			}
			else
			{
				// 機種コードを読み込む
				UInt16 model = 0x0000;
				try
				{
					// A missing or non-numeric model falls back to 0.
					model = UInt16.Parse((string)m_api[string.Format("[node],{0}", "model")]);
				}
				catch
				{
					model = 0x0000;
				}
				_InitModel = model;
				_CurrentModel = model;
				this.KEY_KETH_SelectTagControl.InitModel = _InitModel;
				this.KEY_KETH_SelectTagControl.NewModel = _CurrentModel;
				// The tag control needs its initial and new models set before Initialize is
				// called.
				this.KEY_KETH_SelectTagControl.Initialize(_MyPlcCode, KEY_KETH_TAG_FILE_COUNT_MAX, _DrvProp);

				if (model != 0x0000)
				{
					m_api[string.Format("[node],{0}", "model")] = model;
				}
			}

			if (bSave)
			{
				// DDX_Combo writes the key from the combo, so the model code built above is saved
				// first and put back afterwards.
				object NowValue = m_api[string.Format("[node],{0}", "model")];
				DDX_Combo(bSave, "cbSeries", string.Format("[node],{0}", "model"), new String[]{"0000","0001","0002","0003"});
				m_api[string.Format("[node],{0}", "model")] = NowValue;
			}
			else
			{
				// The combo shows only the series bits; the key briefly holds just those bits for
				// DDX_Combo, and then the full model code is restored.
				cbSeries.SelectedIndex = _CurrentModel & KEY_KETH_PLC_MODEL_SERIES_MASK;
				m_api[string.Format("[node],{0}", "model")] = _CurrentModel & KEY_KETH_PLC_MODEL_SERIES_MASK;
				DDX_Combo(bSave, "cbSeries", string.Format("[node],{0}", "model"), new String[]{"0","1","2","3"});
				m_api[string.Format("[node],{0}", "model")] = _CurrentModel;
				SetPlcTypeModel((UInt16)(_CurrentModel & KEY_KETH_PLC_MODEL_SERIES_MASK));
			}
			if (m_IsSummary && this.KEY_KETH_SelectTagControl.Visible)
			{
				AddSummary(KEY_KETH_SelectTagControl.TagDataTitleName,KEY_KETH_SelectTagControl.SelectTagName);
			}
			return 0;
		}
		/// <summary>
		/// RMW is exchanged before the model so that the RMW radio state is already loaded when a
		/// save reads rdRMWON; in summary mode it runs last instead.
		/// </summary>
		public override uint DoDataExchange(bool bSave)
		{
			if(!m_IsSummary)
			{
				// RMW
				DDX_RMWMode(bSave);
			}

			// モデル
			if (DDX_SelectedTag(bSave) != 0)
			{
				return 0xffff;
			}
			UpdatePlcModel(bSave);
			// IPアドレス
			string apiKey = string.Format("[node],{0}", "ipaddress");
			DDX_Text(bSave, this.ipControl, apiKey);

			// PORT番号
			apiKey = string.Format("[node],{0}", "portno");
			DDX_Text(bSave, this.udDestPortNo, apiKey);
			// チャンネル離散だから
			#region Set Channel Setting

			if (bSave)
			{
				m_api[string.Format("[node],{0}", "ListReg")] = "0";
				m_api[string.Format("[node],{0}", "CustomCnt")] = "001";
				// IP address
				String strIPAddress = m_api[string.Format("[node],{0}", "IPAddress")].ToString();
				String strDestPortNo = m_api[string.Format("[node],{0}", "PortNo")].ToString();

				IPConverter(ref strIPAddress, true);
				PortConverter(ref strDestPortNo, true);

				string str = "00" + "," + strIPAddress + "," + strDestPortNo;
				for (int channel = 1; channel < 16; channel++)
					str += ",--,--------,----";
				m_api[string.Format("[node],{0}", "C0")] = str;

				// Rows C1 to C3 hold 16 empty placeholder groups each.
				for (int index = 1; index < 4; index++)
				{
					string str1 = "C";
					str1 += index.ToString();
					str = "--,--------,----";
					for (int channel = 1; channel < 16; channel++)
						str += ",--,--------,----";
					m_api[string.Format("[node],{0}", str1)] = str;
				}
			}
			#endregion

			if(m_IsSummary)
			{
				// RMW
				DDX_RMWMode(bSave);
			}

			return 0;
		}

		/// <summary>
		/// On save, writes the XML availability flag and maximum tag capacity to the node; on load,
		/// applies the maximum to the tag manager only when availability is 1.
		/// </summary>
		private void UpdatePlcModel(bool IsSave)
		{
			XMLFile XML = new XMLFile();

			if (IsSave)
			{
				this.m_api[string.Format("[node],{0}", "tagcnfigavailable")]	= string.Format("{0}", XML.CapConfigAvailable);
				this.m_api[string.Format("[node],{0}", "tagcapacitymaximum")]	= string.Format("{0}", XML.MaxTagCapacity);
			}
			else
			{
				if (XML.CapConfigAvailable == 1)
				{
					base.TagManager.SetMaxTagDataSize(XML.MaxTagCapacity);
				}
			}
		}

		private void DDX_RMWMode(bool bSave)
		{
			string apiKey = string.Format("[node],{0}", "rmwmode");
			DDX_Radio(bSave, rdRMWOFF, apiKey, "0");
			DDX_Radio(bSave, rdRMWON, apiKey, "1");
			// After loading, writes the radio state straight back to the key, so the key matches
			// whichever button ended up checked.
			if (!bSave)
			{
				DDX_Radio(true, rdRMWOFF, apiKey, "0");
				DDX_Radio(true, rdRMWON, apiKey, "1");
			}
		}

		private bool IPConverter(ref String strIP, bool bSave)
		{
			try
			{
				String str = null;
				// チェックする
				if (bSave) // 保存
				{
					String strTemp = strIP;
					uint uiValue = 0;
					for (uint index = 0; index < 4; index++)
					{
						if (index == 3)
						{
							uiValue = UInt32.Parse(strTemp);
						}
						else
						{
							int iDotPos = strTemp.IndexOf(".");
							if (iDotPos == -1) return false;
							uiValue = UInt32.Parse(strTemp.Substring(0,iDotPos));
							strTemp = strTemp.Substring(iDotPos + 1);
						}
						// Only the low two hex digits of each part are kept, so a part above 255
						// is cut to its low byte.
						str += ChangetoHexString(uiValue, 2);
					}
				}
				else	// 読込
				{
					// 8文字チェック
					if (strIP.Length != 8)
						return false;
					str = Convert.ToUInt32(strIP.Substring(0,2), 16).ToString();
					str += ".";
					str += Convert.ToUInt32(strIP.Substring(2,2), 16).ToString();
					str += ".";
					str += Convert.ToUInt32(strIP.Substring(4,2), 16).ToString();
					str += ".";
					str += Convert.ToUInt32(strIP.Substring(6,2), 16).ToString();
				}
				strIP = str;

			}
			catch
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Converts between a decimal port and four hex digits (8501 to "2135" and back); returns
		/// false on parse failure.
		/// </summary>
		private bool PortConverter(ref String strPortNo, bool bSave)
		{
			try
			{
				// チェックする
				if (bSave) // 保存
				{
					UInt32 uiTempPortNo = 0;
					uiTempPortNo = UInt32.Parse(strPortNo);
					// １６進数に変換する
					strPortNo = ChangetoHexString(uiTempPortNo, 4);
				}
				else	// 読込
				{
					strPortNo = Convert.ToUInt32(strPortNo, 16).ToString();
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Builds uiNum upper-case hex digits from the low bits of uicode; any uiNum other than 1–4
		/// returns null.
		/// </summary>
		private String ChangetoHexString(UInt32 uicode, UInt32 uiNum)
		{
			String strResult = null;
			char[] Values = "0123456789ABCDEF".ToCharArray();
			if (uiNum == 4)
			{
				strResult = Values[(((int)uicode & 0xf000) >> 12)].ToString();
				strResult += Values[(((int)uicode & 0x0f00) >> 8)].ToString();
				strResult += Values[(((int)uicode & 0x00f0) >> 4)].ToString();
				strResult += Values[((int)uicode & 0x000f)].ToString();
			}
			else if (uiNum == 3)
			{
				strResult = Values[(((int)uicode & 0x0f00) >> 8)].ToString();
				strResult += Values[(((int)uicode & 0x00f0) >> 4)].ToString();
				strResult += Values[((int)uicode & 0x000f)].ToString();
			}
			else if (uiNum == 2)
			{
				strResult = Values[(((int)uicode & 0x00f0) >> 4)].ToString();
				strResult += Values[((int)uicode & 0x000f)].ToString();
			}
			else if (uiNum == 1)
			{
				strResult = Values[((int)uicode & 0x000f)].ToString();
			}

			return strResult;
		}
		#endregion

		#region Event Handlers
		private void bnDefault_Click(object sender, System.EventArgs e)
		{
			SetDefaultValue(true);
		}
		private void NewClicked(object sender, System.EventArgs e)
		{
			// Gives the tag control the first model code not already used by a tag file.
			this.KEY_KETH_SelectTagControl.NewModel = GetNewTagModel();
		}
		#endregion

		private void SetPlcTypeModel(UInt16 model)
		{
			KEY_KETHSeries.Instance.SetModel(model);
		}

		private UInt16 GetNewTagModel()
		{
			UInt16 NewModel = 0;
			for (ushort loop=0;loop<KEY_KETH_TAG_FILE_COUNT_MAX;loop++)
			{
				// Combines series, tag-file number and tag flag, plus RMW when on; for series 1,
				// file 2 and RMW on, this gives 1+0x200+0x80+0x40 = 0x2C1. If all 32 numbers are
				// taken, the last candidate is returned.
				NewModel = (UInt16)(cbSeries.SelectedIndex + (loop << 8) + KEY_KETH_MODEL_TAG_SUPPORT_MASK);
				if (rdRMWON.Checked)
				{
					NewModel += KEY_KETH_PLC_MODEL_RMW_MODE_MASK;
				}

				if (!KEY_KETH_SelectTagControl.ContainsModel(NewModel))
				{
					break;
				}
			}

			return NewModel;
		}

		private void cbSeries_SelectedIndexChanged(object sender, EventArgs e)
		{
			KEY_KETHSeries.Instance.SetModel((UInt16)cbSeries.SelectedIndex);

			// Tag files are enabled only for series indexes 1 and 3, and label1 is shown only for
			// index 1.
			if (cbSeries.SelectedIndex == (int)DRV_KEY_KETH_PLC_SERIES_TYPE.PLC_KEY_KV3000_5000)
			{
				this.KEY_KETH_SelectTagControl.Enabled = true;
				this.label1.Visible = true;
			}
			else if (cbSeries.SelectedIndex == (int)DRV_KEY_KETH_PLC_SERIES_TYPE.PLC_KEY_KVX300_500)
			{
				this.KEY_KETH_SelectTagControl.Enabled = true;
				this.label1.Visible = false;
			}
			else
			{
				// Other series clear UseTag as well as disabling the tag control, so a hidden tag
				// selection is not saved.
				this.KEY_KETH_SelectTagControl.UseTag = false;
				this.KEY_KETH_SelectTagControl.Enabled = false;
				this.label1.Visible = false;
			}
		}

		/// <summary>
		/// タグ名称を取得する必要があるか？
		/// </summary>
		/// <returns>true:要 / false:不要</returns>
		public override bool NeedObtainAddressName()
		{
			return true;
		}

		/// <summary>
		/// 使用タグ名称の通知を受ける
		/// </summary>
		/// <param name="plcName">機種名称</param>
		/// <param name="informations">アドレス情報</param>
		/// <returns>取得成功ならば適切な戻り値</returns>
		public override uint NotifyUsingAddressName(string plcName, AddressInformation[] informations)
		{
			// Wraps the host's address list with a new tag-data helper and hands it to the tag
			// control; it always returns 1.
			KEY_KETH_SelectTagControl.SetUsingTagInfo(new UsingTagInfomation(_DrvProp.NewDriverTagDataHelper(), plcName, informations));
			return 1;
		}
	}
}
