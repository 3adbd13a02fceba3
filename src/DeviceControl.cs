/*
 * Builds the device-type drop-down for the address editor that is not tag based, and maps each
 * numeric type code to the prefix shown to the user. ControlInitialize must run first. It masks
 * the model, then fills the combo box and the m_Tbl code-to-prefix table with the types that model
 * and group allow. On load, DoDataExchange uses m_Tbl to split the stored address into a prefix
 * and an address text. It falls back to the model's default address when the stored one cannot be
 * parsed or its type is not in the table. Saving is left to the base class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using System.Collections;

namespace BradeVel.Drivers.KEY_KETH
{
    public class DeviceControl : BradeVel.BaseClasses.EditDriver.DeviceControl
    {
        private System.ComponentModel.IContainer components;

        public DeviceControl()
        {
            // この呼び出しはデザイナー用で必要です。
            InitializeComponent();

            // m_Tbl maps a numeric device type code to its prefix text. It stays empty until
            // ControlInitialize runs for a group it handles, and DoDataExchange returns
            // uint.MaxValue while it is empty.
            m_Tbl = new Hashtable();
        }

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DeviceControl));
            // 
            // DeviceControl
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "DeviceControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));

        }
        #endregion
        
        /// <summary>
        /// Model numbers after masking; usModel is compared against them to decide which device
        /// types each model offers.
        /// </summary>
        enum PLC_Model
        {
            KV_700_1000 = 0,
            KV_3000_5000 = 1,
            KV_Nano = 2,
            KV_X300_500 = 3
        }

        public override void ControlInitialize(string strGroup, ushort usModel, string strAddress)
        {
            // Only the low six bits of the model reach the list builder, so for example 0x41 is
            // treated as 1, KV_3000_5000.
            ControlInitializeLocal(strGroup, (ushort)(usModel & 0x3f), strAddress);
        }

        private void ControlInitializeLocal(string strGroup, ushort usModel, string strAddress)
        {
            ComboBox cbDevice = (ComboBox)this.ControlGet("ComboDeviceType");

            // The system-device group offers only DM and returns at once. Any group other than bit
            // or word adds nothing and leaves m_Tbl empty.
            if (strGroup == "guidsystemdevice")
            {
                cbDevice.Items.Add("DM");
                m_Tbl[0] = "DM";
                return;
            }
            else if((strGroup != "guibitdevice")
                     && (strGroup != "guiworddevice"))
            {
                return;
            }

            // Combo items appear in the order they are added, while m_Tbl is keyed by type code.
            // Both are updated together so that every prefix DoDataExchange looks up by code is
            // also a combo entry. Code 128 is "..." only for KV_700_1000 and "R" for the other
            // models, so the two never clash.
            if (usModel == (ushort)PLC_Model.KV_700_1000)
            {
                cbDevice.Items.Add("...");
                m_Tbl[128] = "...";
            }


            if ((usModel == (ushort)PLC_Model.KV_3000_5000)
                || (usModel == (ushort)PLC_Model.KV_Nano)
                || (usModel == (ushort)PLC_Model.KV_X300_500))
            {
                cbDevice.Items.Add("R");
                m_Tbl[128] = "R";

                cbDevice.Items.Add("B");
                m_Tbl[139] = "B";

            }

            cbDevice.Items.Add("MR");
            m_Tbl[130] = "MR";

            cbDevice.Items.Add("LR");
            m_Tbl[132] = "LR";

            cbDevice.Items.Add("CR");
            m_Tbl[138] = "CR";


            if ((usModel == (ushort)PLC_Model.KV_3000_5000)
                || (usModel == (ushort)PLC_Model.KV_Nano))
            {
                cbDevice.Items.Add("VB");
                m_Tbl[140] = "VB";
            }

            // Timer and counter types differ by group. Bit access uses codes 224 to 226 (T, C,
            // CTC), and word access uses 96 to 99. CTC is left out of the bit list for
            // KV_X300_500.
            if (strGroup == "guibitdevice")
            {
                cbDevice.Items.Add("T");
                m_Tbl[224] = "T";

                cbDevice.Items.Add("C");
                m_Tbl[225] = "C";

                if (usModel != (ushort)PLC_Model.KV_X300_500)
                {
                    cbDevice.Items.Add("CTC");
                    m_Tbl[226] = "CTC";
                }
            }
            else
            {
                cbDevice.Items.Add("TS");
                m_Tbl[98] = "TS";

                cbDevice.Items.Add("CS");
                m_Tbl[99] = "CS";

                cbDevice.Items.Add("TC");
                m_Tbl[96] = "TC";

                cbDevice.Items.Add("CC");
                m_Tbl[97] = "CC";
            }

            cbDevice.Items.Add("DM");
            m_Tbl[0] = "DM";

            // KV_Nano gets neither EM nor FM, and ZF is added only for KV_3000_5000 and
            // KV_X300_500.
            if (usModel != (ushort)PLC_Model.KV_Nano)
            {
                cbDevice.Items.Add("EM");
                m_Tbl[16] = "EM";

                cbDevice.Items.Add("FM");
                m_Tbl[17] = "FM";
            }


            if ((usModel == (ushort)PLC_Model.KV_3000_5000)
                || (usModel == (ushort)PLC_Model.KV_X300_500))
            {
                cbDevice.Items.Add("ZF");
                m_Tbl[18] = "ZF";
            }

            cbDevice.Items.Add("TM");
            m_Tbl[1] = "TM";

            cbDevice.Items.Add("CM");
            m_Tbl[2] = "CM";

            if ((usModel == (ushort)PLC_Model.KV_3000_5000)
                || (usModel == (ushort)PLC_Model.KV_Nano)
                || (usModel == (ushort)PLC_Model.KV_X300_500))
            {
                cbDevice.Items.Add("W");
                m_Tbl[19] = "W";
            }

            if ((usModel == (ushort)PLC_Model.KV_3000_5000)
                || (usModel == (ushort)PLC_Model.KV_Nano))
            {
                cbDevice.Items.Add("VM");
                m_Tbl[20] = "VM";
            }

            if (strGroup == "guibitdevice")
            {
                if (usModel == (ushort)PLC_Model.KV_700_1000)
                {
                    cbDevice.Items.Add("Z");
                    m_Tbl[3] = "Z";
                }

                SetSeparator(".");
            }
            else
            {
                // Codes 3 and 103 both map to Z, so either stored code is displayed with the same
                // prefix. TRM is kept off KV_Nano and KV_X300_500. Traced for KV_Nano in the word
                // group, the list ends up R, B, MR, LR, CR, VB, TS, CS, TC, CC, DM, TM, CM, W, VM,
                // Z, CTH, CTC.
                cbDevice.Items.Add("Z");
                m_Tbl[3] = "Z";
                m_Tbl[103] = "Z";

                if ((usModel != (ushort)PLC_Model.KV_Nano)
                    && (usModel != (ushort)PLC_Model.KV_X300_500))
                {
                    cbDevice.Items.Add("TRM");
                    m_Tbl[100] = "TRM";
                }

                if (usModel != (ushort)PLC_Model.KV_X300_500)
                {
                    cbDevice.Items.Add("CTH");
                    m_Tbl[101] = "CTH";

                    cbDevice.Items.Add("CTC");
                    m_Tbl[102] = "CTC";
                }
            }
        }

        /// <summary>
        /// On load, shows the stored address as a combo prefix plus an address text. When it
        /// cannot, it replaces the stored address with the model's default and lets the base class
        /// do its update. Returns uint.MaxValue when ControlInitialize added nothing, as happens
        /// for a group it does not handle.
        /// </summary>
        public override uint DoDataExchange(bool bSave)
        {
            if (m_Tbl.Count == 0)
            {
                return uint.MaxValue;
            }

            if (bSave == true)
            {
                return base.DoDataExchange(bSave);
            }

            #region {画面更新}

            ComboBox cbDevice = (ComboBox)this.ControlGet("ComboDeviceType");
            TextBox txtAddress = (TextBox)this.ControlGet("EditAddress");

            string strAddress = (string)m_api["dev,address"];
            bool bBit = false;
            if (this.Group == "guibitdevice")
            {
                bBit = true;
            }

            ushort usModel = Convert.ToUInt16(m_api["dev,model"]);
            byte[] DEVICE = null;

            if (m_api.StringToDeviceItem(usModel, strAddress, ref DEVICE, bBit) == 0)
            {
                // The parsed item is turned back into text, so the displayed string is the one
                // DeviceItemToString produces rather than the raw stored text.
                m_api.DeviceItemToString(usModel, DEVICE, ref strAddress, bBit);
                if (Char.IsLetter(strAddress, 0) == true)
                {
                    // The type code is built from bytes 2 and 3 of the parsed item, low byte
                    // first. For example, bytes 0x80 and 0x00 give 128, which is R on models that
                    // offer it, so a converted text R100 shows R in the combo and 100 in the
                    // address box.
                    ushort usType = (ushort)DEVICE[2];
                    usType |= (ushort)(DEVICE[3] << 8);

                    string strAddressConvert = (string)m_Tbl[(int)usType];
                    if ((strAddressConvert != null)
                     && (strAddressConvert != ""))
                    {
                        cbDevice.Text = strAddressConvert;
                        txtAddress.Text = strAddress.Substring(strAddressConvert.Length);

                        return 0;
                    }
                }
                else
                {
                    // A text that does not start with a letter has no prefix to split off. It is
                    // shown whole under the "..." entry, which ControlInitialize adds only for
                    // KV_700_1000.
                    cbDevice.Text = "...";
                    txtAddress.Text = strAddress;
                    return 0;
                }
            }
            #endregion

            #region {コメント}
            // 初期値にアドレスを設定
            byte GroupType;
            // Reached when parsing fails or the type code has no prefix in m_Tbl. The group is
            // turned into 0, 1 or 2 to ask for the model's default address.
            if (this.Group == "guidsystemdevice")
            {
                GroupType = 0;
            }
            else if (this.Group == "guibitdevice")
            {
                GroupType = 1;
            }
            else
            {
                GroupType = 2;
            }
            m_api.GetDefaultAddress(usModel, GroupType, ref DEVICE);

            m_api.DeviceItemToString(usModel, DEVICE, ref strAddress, bBit);            
            // The default replaces the stored address itself, not just the display, before the
            // base class performs its own update.
            m_api["dev,address"] = strAddress;
            #endregion

            return base.DoDataExchange(bSave);
        }
    }
}
