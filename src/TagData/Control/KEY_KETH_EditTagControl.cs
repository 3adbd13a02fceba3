/*
 * A WinForms tag-edit control that hides the base scope widgets and adds a device-name dropdown,
 * an address box and a comment box. When a tag is shown, UpdateAdditionalInfo fills the dropdown
 * from the series object for the tag file's model. In edit mode it also splits the stored address
 * record back into a device name and an address. On save, GetDeviceItem joins the dropdown text
 * and the address text and has the tag file convert that string into an address byte record.
 * Validation and GetAddressInfo both use this record, which is null when a field is empty or the
 * conversion fails.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;

namespace BradeVel.Drivers.KEY_KETH.TagData.Control
{
    /// <summary>
    /// タグ編集コントロール
    /// </summary>
    public class KEY_KETH_EditTagControl : EditTagControl
	{
        private System.ComponentModel.IContainer components;

        private Label _CommentTitle;
        private Label _AddressTitle;
        private ComboBox _DevNameList;
        private TextBox _AddressTxt;
        private TextBox _CommentTxt;
		/// <summary>
		/// Maps a device type code (Int32) to a device name. DeviceNameInitialize fills it through
		/// GetDeviceInfo, and UpdateAdditionalInfo reads it to turn the code in an address record
		/// back into a name.
		/// </summary>
		private Hashtable _DevTable;
        /// <summary>
        /// Series object given to the constructor; SetModel is called on it before the device list
        /// is read.
        /// </summary>
        private ISeriesInformation m_iKEY_KETHSeries;

        /// <summary> 
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region コンポーネント デザイナで生成されたコード
        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容を コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KEY_KETH_EditTagControl));
			this._CommentTitle = new System.Windows.Forms.Label();
			this._CommentTxt = new System.Windows.Forms.TextBox();
			this._AddressTitle = new System.Windows.Forms.Label();
			this._DevNameList = new System.Windows.Forms.ComboBox();
			this._AddressTxt = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// _TagNameTitle
			// 
			resources.ApplyResources(this._TagNameTitle, "_TagNameTitle");
			// 
			// _DataTypeTitle
			// 
			resources.ApplyResources(this._DataTypeTitle, "_DataTypeTitle");
            // 
			// _TagNameTxt
			// 
			resources.ApplyResources(this._TagNameTxt, "_TagNameTxt");
			// 
			// _DataTypeList
			// 
			resources.ApplyResources(this._DataTypeList, "_DataTypeList");
			// 
			// _ScopeList
			// 
			resources.ApplyResources(this._ScopeList, "_ScopeList");
			// 
			// _CommentTitle
			// 
			resources.ApplyResources(this._CommentTitle, "_CommentTitle");
			this._CommentTitle.Name = "_CommentTitle";
			// 
			// _CommentTxt
			// 
			resources.ApplyResources(this._CommentTxt, "_CommentTxt");
			this._CommentTxt.Name = "_CommentTxt";
			// 
			// _AddressTitle
			// 
			resources.ApplyResources(this._AddressTitle, "_AddressTitle");
			this._AddressTitle.Name = "_AddressTitle";
			// 
			// _DevNameList
			// 
			this._DevNameList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this._DevNameList, "_DevNameList");
			this._DevNameList.Name = "_DevNameList";
			// 
			// _AddressTxt
			// 
			resources.ApplyResources(this._AddressTxt, "_AddressTxt");
			this._AddressTxt.Name = "_AddressTxt";
			// 
			// KEY_KETH_EditTagControl
			// 
			this.Controls.Add(this._AddressTxt);
			this.Controls.Add(this._DevNameList);
			this.Controls.Add(this._AddressTitle);
			this.Controls.Add(this._CommentTitle);
			this.Controls.Add(this._CommentTxt);
			this.Name = "KEY_KETH_EditTagControl";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this._ScopeList, 0);
			this.Controls.SetChildIndex(this._ScopeNameTitle, 0);
			this.Controls.SetChildIndex(this._TagNameTitle, 0);
			this.Controls.SetChildIndex(this._DataTypeTitle, 0);
			this.Controls.SetChildIndex(this._TagNameTxt, 0);
			this.Controls.SetChildIndex(this._DataTypeList, 0);
			this.Controls.SetChildIndex(this._CommentTxt, 0);
			this.Controls.SetChildIndex(this._CommentTitle, 0);
			this.Controls.SetChildIndex(this._AddressTitle, 0);
			this.Controls.SetChildIndex(this._DevNameList, 0);
			this.Controls.SetChildIndex(this._AddressTxt, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion

        public KEY_KETH_EditTagControl(ISeriesInformation iKEY_KETHSeries)
		{
			InitializeComponent();
			// The base control's scope selection is hidden here.
			_ScopeList.Visible = false;
			_ScopeNameTitle.Visible = false;
			_DevTable = new Hashtable();
			m_iKEY_KETHSeries = iKEY_KETHSeries;
		}

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="tagFile">タグファイル</param>
        /// <param name="tagInfo">タグ情報</param>
        /// <param name="DrvAPIs">ドライバAPI</param>
        /// <param name="EditMode">編集モードフラグ</param>
        public override void Initialize(TagFile tagFile, TagInfo tagInfo, IDriverAPIs DrvAPIs, bool EditMode)
		{
			base.Initialize (tagFile, tagInfo, DrvAPIs, EditMode);
		}

        /// <summary>
        /// 個別の詳細情報の整合性チェック
        /// </summary>
        /// <param name="tagInfo">タグ情報</param>
        /// <param name="addressInfo">アドレス情報</param>
        /// <returns></returns>
        protected override uint IsValidateAdditionalItem(TagInfo tagInfo, object addressInfo)
		{
			// Validation runs the full address conversion again. An empty field and a string the
			// tag file rejects both give null, are reported as TAG_DETAIL_NOT_SET, and move the
			// focus to the address box.
			if(GetDeviceItem() == null)
			{
				// アドレスが設定されていない。
				
				_AddressTxt.SelectAll();
				_AddressTxt.Focus();
                return (uint)EditStringIDs.EditID.TAG_DETAIL_NOT_SET;
			}
			return(uint)EditStringIDs.EditID.NONE;
		}

        /// <summary>
        /// 拡張情報のセット
        /// </summary>
        /// <param name="Info">情報オブジェクト</param>
        /// <returns>成否</returns>
        protected override bool SetAdditionalInfo( TagInfo Info )
		{
            Info.Comment = _CommentTxt.Text;
			// The comment is copied even when empty, and SetCommentFlag runs after the text is
			// set.
			Info.SetCommentFlag();

			return true;
		}

        /// <summary>
        /// アドレス情報の取得
        /// </summary>
        /// <param name="Info">タグ情報</param>
        /// <returns>アドレス情報</returns>
        public override object GetAddressInfo(TagInfo Info)
		{
			// The byte record from GetDeviceItem, or null when it cannot be built.
			return GetDeviceItem();
		}

        /// <summary>
        /// 拡張情報の更新
        /// </summary>
        protected override void UpdateAdditionalInfo()
		{
            //デバイス名の初期化
            DeviceNameInitialize(_TagFile.Model);

            //  ｺﾒﾝﾄ更新
            _CommentTxt.Text  = _OldTagInfo == null ? "" : _OldTagInfo.Comment;

            if (_OldTagInfo != null)
            {
                // Info1 indexes _TagFile.AddressInfo. uint.MaxValue means there is no record, so
                // the device and address fields keep their defaults.
                if (_EditMode && (_OldTagInfo.Info1 != uint.MaxValue))
                {    
                    // 編集モード時

                    byte[] address = (byte[])_TagFile.AddressInfo[(int)_OldTagInfo.Info1];

                    // Device type is read little-endian from bytes 2 and 3; for example
                    // address[2]=0x05 and address[3]=0x01 give 0x0105 = 261.
                    ushort DevType = (ushort)((address[3] << 8) + address[2]);

                    // In a DropDownList, setting Text selects the matching entry; a code missing
                    // from the table gives a null lookup.
                    _DevNameList.Text = (string)_DevTable[(Int32)DevType];

                    string deviceAddress = string.Empty;
                    KEY_KETH_TagFile file = (KEY_KETH_TagFile)_TagFile;
                    // Tags whose base type is Bit are formatted with bit access.
                    bool bBitAccess = (file.GetBaseTypeID(_OldTagInfo.TypeName, file.DataTypes) ==
                                            (uint)TagDataType.TypeID.Bit);

                    if (file.TAGAddressInfoToString
                        (_TagFile.Model, address, out deviceAddress, bBitAccess) != (uint)EditStringIDs.EditID.NONE)
                    {
                        // If formatting fails, the address box is left unchanged.
                        return;
                    }
                    
                    // The formatted string begins with the device name, which is stripped off; for
                    // example device "AB" and string "AB100" leave "100".
                    _AddressTxt.Text = deviceAddress.Substring(_DevNameList.Text.Length, deviceAddress.Length - _DevNameList.Text.Length);
                }
            }
        }

        /// <summary>
        /// データ型のデフォルトを設定
        /// </summary>
        protected override void SetDefaultDataTypeInfo()
        {
            // An edited tag keeps its old type; a new tag defaults to unsigned 16-bit.
            if (_EditMode && _OldTagInfo != null)
            {
                _DataTypeList.Text = _OldTagInfo.TypeName;
            }
            else
                _DataTypeList.Text = TagDataType.GetBaseDataTypeName(TagDataType.TypeID.Unsigned16);
        }

        /// <summary>
        /// タグの追加
        /// </summary>
        /// <param name="tagInfo">タグ情報</param>
        /// <param name="addressInfo">アドレス情報</param>
        /// <returns></returns>
        protected override uint AddTag(TagInfo tagInfo, object addressInfo)
		{
			uint StringID = uint.MaxValue;
            // && binds tighter than ||, so uint.MaxValue is returned when tagInfo is null, or when
            // address text exists but addressInfo is null. Empty address text with null
            // addressInfo still goes to the base.
            if (tagInfo == null || !string.IsNullOrEmpty(_AddressTxt.Text) && addressInfo == null)
			{
				return StringID;
			}

			return base.AddTag (tagInfo, addressInfo);
		}

        /// <summary>
        /// デバイスのアイテム情報を取得
        /// </summary>
        /// <returns></returns>
        private byte[] GetDeviceItem()
        {
            KEY_KETH_TagFile file = _TagFile as KEY_KETH_TagFile;
            if (file == null)
            {
                return null;
            }

            if(string.IsNullOrEmpty(_DevNameList.Text) || string.IsNullOrEmpty(_AddressTxt.Text))
            {
                // 必須項目がない。
                return null;        
            }

            byte[] deviceItem = new byte[_TagFile.GetAddressInfoSize()];

            // Bit access is judged from the data type currently selected, not from the old tag's
            // type.
            bool bBitAccess = (file.GetBaseTypeID(_DataTypeList.Text, file.DataTypes) ==
                                (uint)TagDataType.TypeID.Bit);

            string deviceAddress = GetDeviceAddress();

            if (file.TagStringToAddressInfo(_TagFile.Model, deviceAddress, out deviceItem, bBitAccess) != (uint)EditStringIDs.EditID.NONE)
            {
                return null;
            }

            return deviceItem;
        }

        /// <summary>
        /// デバイス名コンボボックスの初期化
        /// </summary>
        /// <param name="model">形式情報</param>
        private void DeviceNameInitialize(ushort model)
        {
            // Both are cleared so entries from a previous model do not remain; if GetDeviceInfo
            // returns false, the dropdown stays empty.
            _DevNameList.Items.Clear();
			_DevTable.Clear();
            string[] devices;
			if(m_iKEY_KETHSeries.SetModel(model).GetDeviceInfo(_DevTable, out devices))
			{
				_DevNameList.Items.AddRange(devices);
				// The first device is selected by default; in edit mode UpdateAdditionalInfo may
				// replace it afterwards.
				_DevNameList.SelectedIndex = 0;
			}
        }

        /// <summary>
        /// デバイスアドレス文字列の生成
        /// </summary>
        /// <returns></returns>
        private string GetDeviceAddress()
        {
            // Name and address are joined with no separator, which is the form that
            // UpdateAdditionalInfo strips apart again.
            return _DevNameList.Text + _AddressTxt.Text;
        }
	}
}
