/*
 * A Windows Forms panel for editing a PLC node's LAN settings: the series, the destination IP
 * address, the port number and the RMW mode. Values move between the controls and the keyed table
 * m_api, whose keys have the form "[node],name". DoDataExchange handles both directions. On save
 * it also packs the series index and the RMW flag into one "model" number, and builds the register
 * strings C0 to C3. To do that it reads the IPAddress and PortNo entries back and converts them to
 * hex with IPConverter, PortConverter and ChangetoHexString.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.KEY_KETH
{
	/// <summary>
	/// Summary description for LANControl.
	/// </summary>
	public class MachineLANControl : DriverControl
	{
		private BradeVel.BaseClasses.EditDriver.IPControl ipControl;
		private System.Windows.Forms.Button bnDefault;
		private System.Windows.Forms.NumericUpDown udDestPortNo;
		private System.Windows.Forms.Label lbDestPortNo;
		private System.Windows.Forms.Label lbDestIpAddress;
		private System.Windows.Forms.Label lbSeries;
		private System.Windows.Forms.ComboBox cbSeries;
		private System.Windows.Forms.Label lbWarning;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox grRMWMode;
		private System.Windows.Forms.Label lbRMWWarning;
		private System.Windows.Forms.RadioButton rdRMWON;
		private System.Windows.Forms.RadioButton rdRMWOFF;
		private System.Windows.Forms.Label lbRMWMode;
		/// <summary>
		/// Bit 6 of the stored model number holds the RMW flag.
		/// </summary>
		public const int KEY_KETH_PLC_MODEL_RMW_MODE_MASK = 0x0040;	//bit6のビットマスク
		/// <summary>
		/// Bits 0 to 5 of the model number hold the series index, which is also the cbSeries index.
		/// </summary>
		public const int KEY_KETH_PLC_MODEL_SERIES_MASK   = 0x003F; //bit0-5のビットマスク

		public MachineLANControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			Group = "guimachinelan";
			
			m_TitleTbl[string.Format("[node],{0}", "model")] = lbSeries.Text;
			m_TitleTbl[string.Format("[node],{0}", "ipaddress")] = lbDestIpAddress.Text;
			m_TitleTbl[string.Format("[node],{0}", "portno")] = lbDestPortNo.Text;
			m_TitleTbl[string.Format("[node],{0}", "rmwmode")] = lbRMWMode.Text;

			// Pins the default button to the bottom-right corner, using the size set by
			// InitializeComponent.
			Point pt = new Point(this.Size.Width - bnDefault.Size.Width, this.Size.Height - bnDefault.Size.Height);
			bnDefault.Location = pt;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MachineLANControl));
			this.ipControl = new BradeVel.BaseClasses.EditDriver.IPControl();
			this.bnDefault = new System.Windows.Forms.Button();
			this.udDestPortNo = new System.Windows.Forms.NumericUpDown();
			this.lbDestPortNo = new System.Windows.Forms.Label();
			this.lbDestIpAddress = new System.Windows.Forms.Label();
			this.lbSeries = new System.Windows.Forms.Label();
			this.cbSeries = new System.Windows.Forms.ComboBox();
			this.lbWarning = new System.Windows.Forms.Label();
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
			this.udDestPortNo.Maximum = new System.Decimal(new int[] {
																		 65535,
																		 0,
																		 0,
																		 0});
			this.udDestPortNo.Minimum = new System.Decimal(new int[] {
																		 1024,
																		 0,
																		 0,
																		 0});
			this.udDestPortNo.Name = "udDestPortNo";
			this.udDestPortNo.Value = new System.Decimal(new int[] {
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
			// 
			// lbWarning
			// 
			resources.ApplyResources(this.lbWarning, "lbWarning");
			this.lbWarning.Name = "lbWarning";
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
			// 
			// rdRMWOFF
			// 
			resources.ApplyResources(this.rdRMWOFF, "rdRMWOFF");
			this.rdRMWOFF.Name = "rdRMWOFF";
			this.rdRMWOFF.TabStop = true;
			// 
			// lbRMWMode
			// 
			resources.ApplyResources(this.lbRMWMode, "lbRMWMode");
			this.lbRMWMode.Name = "lbRMWMode";
			// 
			// MachineLANControl
			// 
			this.Controls.Add(this.grRMWMode);
			this.Controls.Add(this.lbWarning);
			this.Controls.Add(this.cbSeries);
			this.Controls.Add(this.lbSeries);
			this.Controls.Add(this.ipControl);
			this.Controls.Add(this.bnDefault);
			this.Controls.Add(this.udDestPortNo);
			this.Controls.Add(this.lbDestPortNo);
			this.Controls.Add(this.lbDestIpAddress);
			this.Name = "MachineLANControl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.udDestPortNo)).EndInit();
			this.grRMWMode.ResumeLayout(false);
			this.grRMWMode.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// This function exchanges data between controls and API
		/// </summary>
		/// <param name="bSave">true:  controls => API</param>
		/// <returns>uint</returns>
		public override uint DoDataExchange(bool bSave)
		{
			if( bSave )
			{
				ushort usSeries = (ushort)cbSeries.SelectedIndex;
				if(rdRMWON.Checked)
				{
					// Because cbSeries holds four items, the index stays below 0x40, so adding the
					// bit gives the same result as OR. For example, series 2 with RMW on gives 66,
					// which is stored as "0066".
					usSeries += KEY_KETH_PLC_MODEL_RMW_MODE_MASK;
				}
				m_api[string.Format("[node],{0}", "model")] = string.Format("{0:0000}" ,usSeries);
			}
			else
			{
				ushort usSeries = 0;
				
				try
				{
					// A missing or non-numeric model entry falls back to 0, which selects the
					// first series.
					usSeries = ushort.Parse((string)m_api[string.Format("[node],{0}", "model")]);
				}
				catch
				{
					usSeries = 0;
				}
				
				// Strips the RMW bit before selecting the series. For example, "0066" becomes 66,
				// and 66 & 0x3F gives index 2.
				cbSeries.SelectedIndex = usSeries & KEY_KETH_PLC_MODEL_SERIES_MASK;
				//	SeriesMode
				if(m_IsSummary && cbSeries.Visible)
				{
					// A summary line is added only in summary mode and only while the series box
					// is shown.
					AddSummary(string.Format("[node],{0}", "model"), cbSeries.SelectedItem.ToString());
				}
			}

			DDX_Text(bSave, ipControl, string.Format("[node],{0}", "ipaddress"));
			DDX_Text(bSave, udDestPortNo, string.Format("[node],{0}","portno"));
	
			//	custom regester set
			if(bSave)
			{
				m_api[string.Format("[node],{0}", "ListReg")] = "0";
				m_api[string.Format("[node],{0}", "CustomCnt")] = "001";

				string strIPAddress = m_api[string.Format("[node],{0}", "IPAddress")].ToString();
				string strPortNo    = m_api[string.Format("[node],{0}", "PortNo")].ToString();
				
				// The converters' results are not checked. If a conversion fails, that string
				// keeps the text it was read with.
				IPConverter(ref strIPAddress, true);
				PortConverter(ref strPortNo, true);

				string strCmd = "0000" + "," + strIPAddress + "," + strPortNo;
				
				// Appends 15 placeholder groups, so C0 holds its leading entry plus 15 empty
				// slots.
				for(int i = 1; i < 16; ++i)
				{
					strCmd += "," + "--" + ",";
					strCmd += "--------" + ",";
					strCmd += "----";
				}

				m_api[string.Format("[node],{0}", "C0")] = strCmd;
					
				// C1 to C3 each hold 16 placeholder groups and no address.
				for(int i = 1; i < 4; ++i)
				{
					string strReg = "C";
					strReg += (i).ToString();
				
					strCmd  = "--" + ",";
					strCmd += "--------" + ",";
					strCmd += "----";

					for(int j = 1; j < 16; ++j)
					{
						strCmd += "," + "--" + ",";
						strCmd += "--------" + "," + "----";
					}
					m_api[string.Format("[node],{0}", strReg)] = strCmd;
				}
			}

			//Get and Set RMWMode on dataexchange
			DDX_RMWMode(bSave);

			return 0;
		}

		private void DDX_RMWMode(bool bSave)
		{
			// The RMW mode is also stored under its own "rmwmode" key, separately from bit 6 of
			// the model number.
			DDX_Radio(bSave, rdRMWOFF, string.Format("[node],{0}", "rmwmode"), "0");
			DDX_Radio(bSave, rdRMWON, string.Format("[node],{0}", "rmwmode"), "1");
			if(!bSave)
			{
				// On load, the radio state is written straight back to "rmwmode" right after it is
				// read.
				DDX_Radio(true, rdRMWOFF, string.Format("[node],{0}", "rmwmode"), "0");
				DDX_Radio(true, rdRMWON, string.Format("[node],{0}", "rmwmode"), "1");
			}
		}
		/// <summary>
		/// On save, turns dotted text into 8 hex digits, 2 per octet. On load, turns 8 hex digits
		/// back into dotted text. It returns false on any error and leaves strIP unchanged.
		/// </summary>
		private bool IPConverter(ref string strIP, bool bSave)
		{
			try
			{
				string strResult = null;
				if (bSave)
				{
					//	string->hex
					string strConverter = strIP;
					uint	 uiNum = 0;

					for(uint i = 0; i < 4; ++i)
					{
						if (i == 3)
						{
							uiNum = uint.Parse(strConverter);
						}
						else
						{
							int index = strConverter.IndexOf(".");
							// With fewer than three dots, the conversion returns false.
							if (index == -1)
								return false;
							uiNum = uint.Parse(strConverter.Substring(0, index));

							strConverter = strConverter.Substring(index + 1);
						}

						// Only the low 8 bits of each octet are kept, so 300 would become "2C".
						strResult += ChangetoHexString(uiNum, 2);
					}
				}
				else
				{
					//	hex->string
					if (strIP.Length != 8)
					{
						return false;
					}
					strResult = Convert.ToUInt32(strIP.Substring(0, 2), 16).ToString();
					strResult += ".";
					strResult += Convert.ToUInt32(strIP.Substring(2, 2), 16).ToString();
					strResult += ".";
					strResult += Convert.ToUInt32(strIP.Substring(4, 2), 16).ToString();
					strResult += ".";
					strResult += Convert.ToUInt32(strIP.Substring(6, 2), 16).ToString();
				}

				strIP = strResult;
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// On save, the port becomes 4 hex digits (8000 gives "1F40"), and only the low 16 bits are
		/// kept. On load, the hex text is turned back into a decimal number.
		/// </summary>
		private bool PortConverter(ref string strPortNo, bool bSave)
		{
			try
			{
				if (bSave)
				{
					//	string->hex
					uint uiNum = 0;
					uiNum = uint.Parse(strPortNo);
					strPortNo = ChangetoHexString(uiNum, 4);
				}
				else
				{
					//	hex->string
					strPortNo = Convert.ToUInt32(strPortNo, 16).ToString();
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Writes the low uiNum hex digits, from 1 to 4, most significant digit first. Any other
		/// width returns null.
		/// </summary>
		private string ChangetoHexString(uint uicode, uint uiNum)
		{
			string strResult = null;
			char[] hexTable = ("0123456789ABCDEF").ToCharArray();
			
			if (uiNum == 4)
			{
				strResult = hexTable[(( uicode & 0xF000) >> 12)].ToString();
				strResult += hexTable[((uicode & 0x0F00) >> 8)].ToString();
				strResult += hexTable[((uicode & 0x00F0) >> 4)].ToString();
				strResult += hexTable[uicode & 0x000F].ToString();
			}
			if (uiNum == 3)
			{
				strResult = hexTable[((uicode & 0x0F00) >> 8)].ToString();
				strResult += hexTable[((uicode & 0x00F0) >> 4)].ToString();
				strResult += hexTable[uicode & 0x000F].ToString();
			}
			if (uiNum == 2)
			{
				strResult = hexTable[((uicode & 0x00F0) >> 4)].ToString();
				strResult += hexTable[uicode & 0x000F].ToString();
			}
			if (uiNum == 1)
			{
				strResult = hexTable[uicode & 0x000F].ToString();
			}
			return strResult;
		}
		private void bnDefault_Click(object sender, System.EventArgs e)
		{
			this.SetDefaultValue(true);
		}

	}
}
