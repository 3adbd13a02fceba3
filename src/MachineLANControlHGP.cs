/*
 * Provides the LAN connection settings page of a driver editor: a PLC model combo, a pair of
 * read-modify-write radio buttons, and a grid of ID, IP address and port entries. The grid
 * switches between a multi-row list-register layout and a single-row layout when cbListReg is
 * toggled. DoDataExchange moves values between the controls and the string-keyed m_api table. On
 * save, grid rows are encoded as two-digit hex IDs, eight-digit hex addresses and four-digit hex
 * ports, packed sixteen entries per key from C0 to C3; on load those keys are parsed back into
 * m_ListView before UpdateListView fills the grid. The bFirstLoad flags decide whether the grid is
 * rebuilt from m_api or from the lists held in memory. Grid edits pass through
 * DataGrid_ColumnChanging, and the mouse, keyboard, CSV and default-value handlers all act on the
 * DataTable bound to dataGridDesSet.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Resources;
using System.Reflection;
using System.Text;
using System.IO;

namespace BradeVel.Drivers.KEY_KETH
{
	#region Class MachineLANControlHGP
    /// <summary>
	/// LAN接続設定コントロール
    /// </summary>
	public class MachineLANControlHGP : BradeVel.BaseClasses.EditDriver.DriverControl
	{
        /// <summary>
        /// InitializeComponent must run first: the title table entries read label text, and the
        /// default button position reads bnDefault's size, and both are set there from resources.
        /// </summary>
        public MachineLANControlHGP()
        {
            InitializeComponent();

            // IniファイルのGroup名を指定します。
            Group = "guimachinelan";

            //PLC機種
            //非小文字大文字区分がありません。全て小文字で書いて下さい。
            m_TitleTbl[string.Format("[node],{0}", "model")] = lbSeries.Text;

            //RMW取扱モード
            //非小文字大文字区分がありません。全て小文字で書いて下さい。
            m_TitleTbl[string.Format("[node],{0}", "rmwmode")] = lbRMWMode.Text;

            //OKボタン、CANCELボタン等を画面の右下に表示する為の処理
            System.Drawing.Point cutDownLoc = new System.Drawing.Point(this.Size.Width - this.bnDefault.Size.Width, this.Size.Height - this.bnDefault.Size.Height);
            // The button's top-left corner is the control's size minus the button's size, which
            // puts it flush in the bottom-right corner; e.g. a 400x300 control and a 75x23 button
            // give (325, 277).
            this.bnDefault.Location = cutDownLoc;

            //リソースマネージャー
            rm = new ResourceManager(string.Format("{0}.{1}", base.GetType().Namespace, "String"), Assembly.GetExecutingAssembly());
        }

		/// <summary>
		/// 使用されているリソースをクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only when called through Dispose, not from a
			// finalizer; the base class then finishes its own cleanup.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
			
		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// ﾃﾞｻﾞｲﾝ ｻﾎﾟｰﾄに必要なﾒｿｯﾄﾞです。このﾒｿｯﾄﾞの内容を
		/// ｺｰﾄﾞ ｴﾃﾞｨﾀで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BradeVel.Drivers.KEY_KETH.MachineLANControlHGP));
			this.cbSeries = new System.Windows.Forms.ComboBox();
			this.lbSeries = new System.Windows.Forms.Label();
			this.cbListReg = new System.Windows.Forms.CheckBox();
			this.linkExport = new System.Windows.Forms.LinkLabel();
			this.linkImport = new System.Windows.Forms.LinkLabel();
			this.bnDefault = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.dataGridDesSet = new System.Windows.Forms.DataGrid();
			this.contextMenu_RightClick = new System.Windows.Forms.ContextMenu();
			this.Delete = new System.Windows.Forms.MenuItem();
			this.ImportFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.ExportFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.lbWarning = new System.Windows.Forms.Label();
			this.lbListReg = new System.Windows.Forms.Label();
			this.grRMWMode = new System.Windows.Forms.GroupBox();
			this.lbRMWWarning = new System.Windows.Forms.Label();
			this.rdRMWON = new System.Windows.Forms.RadioButton();
			this.rdRMWOFF = new System.Windows.Forms.RadioButton();
			this.lbRMWMode = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridDesSet)).BeginInit();
			this.grRMWMode.SuspendLayout();
			this.SuspendLayout();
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
			// lbSeries
			// 
			resources.ApplyResources(this.lbSeries, "lbSeries");
			this.lbSeries.Name = "lbSeries";
			// 
			// cbListReg
			// 
			resources.ApplyResources(this.cbListReg, "cbListReg");
			this.cbListReg.Name = "cbListReg";
			this.cbListReg.CheckedChanged += new System.EventHandler(this.cbListReg_CheckedChanged);
			// 
			// linkExport
			// 
			resources.ApplyResources(this.linkExport, "linkExport");
			this.linkExport.Name = "linkExport";
			this.linkExport.TabStop = true;
			this.linkExport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkExport_LinkClicked);
			// 
			// linkImport
			// 
			resources.ApplyResources(this.linkImport, "linkImport");
			this.linkImport.Name = "linkImport";
			this.linkImport.TabStop = true;
			this.linkImport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkImport_LinkClicked);
			// 
			// bnDefault
			// 
			resources.ApplyResources(this.bnDefault, "bnDefault");
			this.bnDefault.Name = "bnDefault";
			this.bnDefault.Click += new System.EventHandler(this.bnDefault_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.dataGridDesSet);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// dataGridDesSet
			// 
			this.dataGridDesSet.AllowSorting = false;
			this.dataGridDesSet.CaptionVisible = false;
			this.dataGridDesSet.DataMember = "";
			this.dataGridDesSet.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.dataGridDesSet, "dataGridDesSet");
			this.dataGridDesSet.Name = "dataGridDesSet";
			this.dataGridDesSet.Paint += new System.Windows.Forms.PaintEventHandler(this.dataGridDesSet_Paint);
			this.dataGridDesSet.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridDesSet_MouseDown);
			// 
			// contextMenu_RightClick
			// 
			this.contextMenu_RightClick.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									this.Delete});
			// 
			// Delete
			// 
			this.Delete.Index = 0;
			resources.ApplyResources(this.Delete, "Delete");
			this.Delete.Click += new System.EventHandler(this.Delete_Click);
			// 
			// ImportFileDialog
			// 
			resources.ApplyResources(this.ImportFileDialog, "ImportFileDialog");
			// 
			// ExportFileDialog
			// 
			this.ExportFileDialog.DefaultExt = "csv";
			resources.ApplyResources(this.ExportFileDialog, "ExportFileDialog");
			// 
			// lbWarning
			// 
			resources.ApplyResources(this.lbWarning, "lbWarning");
			this.lbWarning.Name = "lbWarning";
			// 
			// lbListReg
			// 
			resources.ApplyResources(this.lbListReg, "lbListReg");
			this.lbListReg.Name = "lbListReg";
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
			// MachineLANControlHGP
			// 
			this.Controls.Add(this.grRMWMode);
			this.Controls.Add(this.lbListReg);
			this.Controls.Add(this.lbWarning);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.bnDefault);
			this.Controls.Add(this.linkExport);
			this.Controls.Add(this.linkImport);
			this.Controls.Add(this.cbListReg);
			this.Controls.Add(this.cbSeries);
			this.Controls.Add(this.lbSeries);
			resources.ApplyResources(this, "$this");
			this.Name = "MachineLANControlHGP";
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridDesSet)).EndInit();
			this.grRMWMode.ResumeLayout(false);
			this.grRMWMode.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#region メンバー変数
		/// <summary>
		/// ArrayList
		/// </summary>
		private ArrayList m_ListView = new ArrayList();
		#endregion
		#region 初期化
		/// <summary>
		/// データ交換を行う
		/// </summary>
		/// <param name="bSave">データを取得入する場合はtrue、設定する場合はfalse</param>
		/// <returns>正常に終了した場合は0</returns>
		public override uint DoDataExchange(bool bSave)
		{
			// Header names must be loaded before either grid layout is built, because both layouts
			// create their DataColumns from colID, colIPAddress and colPortNo, and
			// DataGrid_ColumnChanging recognises columns by comparing against the same strings.
			IinitDataGridTitleHeader();

			//PLC機種
			//非小文字大文字区分がありません。全て小文字で書いて下さい。
			if(bSave == true)
			{
				// The stored model value is the combo index plus the read-modify-write flag bit;
				// e.g. index 2 with rdRMWON checked gives 2 + 0x40 = 66, written as the four-digit
				// string "0066".
				ushort usApiValueConvert = (ushort)cbSeries.SelectedIndex;
				if(rdRMWON.Checked == true)
					usApiValueConvert += KEY_KETH_PLC_MODEL_RMW_MODE_MASK;
				m_api[string.Format("[node],{0}", "model")] = string.Format("{0:0000}", usApiValueConvert);
			}
			else
			{
				ushort usApiValueConvert = 0;
				try
				{
					// A missing or non-numeric model entry makes the parse throw, and the value
					// stays 0, so the first combo item is selected.
					usApiValueConvert = ushort.Parse((string)m_api[string.Format("[node],{0}", "model")]);
				}
				catch
				{
					usApiValueConvert = 0;
				}
				// Only the low six bits pick the series, so the flag bit is dropped here: "0066"
				// gives 66 & 0x3F = 2. The radios are loaded separately from the rmwmode key by
				// DDX_RMWMode.
				cbSeries.SelectedIndex = usApiValueConvert & KEY_KETH_PLC_MODEL_SERIES_MASK;

				//Summaryにも表示
				if (m_IsSummary && cbSeries.Visible)
					AddSummary(string.Format("[node],{0}", "model"), cbSeries.SelectedItem.ToString());
			}

			//リストレジスタチェックボックス
			//非小文字大文字区分がありません。全て小文字で書いて下さい。
			DDX_Check(bSave, this.cbListReg, string.Format("[node],{0}", "ListReg"));
			// The checkbox state is taken back from m_api rather than from the control, so the
			// links and the grid layout follow the stored ListReg value. Setting Checked can also
			// raise cbListReg_CheckedChanged when the value changes.
			if (m_api[string.Format("[node],{0}", "ListReg")].ToString() == "1")
			{
				// Only a load rebuilds the layout here; on save the grid still holds the user's
				// rows, and SetDataGrid has to read them before anything replaces the table.
				if (bSave == false)
					InitEnabledDataGrid();
				this.cbListReg.Checked = true;
				this.linkExport.Enabled = true;
				this.linkImport.Enabled = true;
			}
			else
			{
				if (bSave == false)
					InitDisabledDataGrid();
				this.cbListReg.Checked = false;
				this.linkExport.Enabled = false;
				this.linkImport.Enabled = false;
			}
			if(bSave == false)
			{
				// Clearing both flags after the checkbox may have fired its handler forces
				// SetDataGrid to reload from m_api instead of from m_ListView or m_Item left over
				// from that handler or from an earlier visit.
				bFirstLoad_Enable = false;
				bFirstLoad_Diable = false;
			}
			bool b = SetDataGrid(bSave);

			// A failed grid save returns UInt32.MaxValue before the radios are written. In summary
			// mode the failure is ignored and 0 is returned.
			if (m_IsSummary == false && bSave == true && b == false)
				return System.UInt32.MaxValue; 

			DDX_RMWMode(bSave);
			return 0;
		}

		/// <summary>
		/// Binds both radio buttons to the single rmwmode key, with rdRMWOFF matching "0" and
		/// rdRMWON matching "1".
		/// </summary>
		private void DDX_RMWMode(bool bSave)
		{
			DDX_Radio(bSave, this.rdRMWOFF, string.Format("[node],{0}", "rmwmode"), "0");
			DDX_Radio(bSave, this.rdRMWON, string.Format("[node],{0}", "rmwmode"), "1");
			if(bSave == false)
			{
				// After a load the same pair runs again in the save direction, so the rmwmode
				// entry is rewritten from the radios as they now stand.
				DDX_Radio(true, this.rdRMWOFF, string.Format("[node],{0}", "rmwmode"), "0");
				DDX_Radio(true, this.rdRMWON, string.Format("[node],{0}", "rmwmode"), "1");
			}
		}
		#endregion
		#region フィールド
		/// <summary>
		/// データグリッドのタイトル用
		/// </summary>
		private string colID;
		/// <summary>
		/// Address and port column names come from resources like colID. They serve as DataColumn
		/// name, mapping name and header text at once, so they must be set before a layout is
		/// built.
		/// </summary>
		private string colIPAddress;
		private string colPortNo;

		/// <summary>
		/// Set once SetDataGridItems_Enable has filled the list-register grid from m_api. While it
		/// is set, later calls rebuild the grid from m_ListView instead. DoDataExchange clears it
		/// on every load.
		/// </summary>
		private bool bFirstLoad_Enable;
		/// <summary>
		/// Same role for SetDataGridItems_Disable and the single-row layout, whose data comes from
		/// m_Item once it has been loaded.
		/// </summary>
		private bool bFirstLoad_Diable;

		/// <summary>
		/// 垂直ｽｸﾛｰﾙﾊﾞｰ表示による列幅調整済みかどうか
		/// </summary>
		private bool bVScroll = false;

		/// <summary>
		/// ﾘｽﾄﾚｼﾞｽﾀ情報管理情報
		/// </summary>
		private ListItem m_Item;

		/// <summary>
		/// ﾘｿｰｽﾏﾈｰｼﾞｬｰ
		/// </summary>
		private ResourceManager rm;
		#endregion
		#region データグリッドの初期化
		/// <summary>
		/// ヘッダー初期化
		/// </summary>
		private void IinitDataGridTitleHeader()
		{
			this.colID = rm.GetString("ID");
			this.colIPAddress = rm.GetString("IPAddr");
			this.colPortNo = rm.GetString("PortNo");
		}
		
		/// <summary>
		/// ﾘｽﾄﾚｼﾞｽﾀ入力可にした場合
		/// ﾃｰﾌﾞﾙｽﾀｲﾙ編集
		/// </summary>
		private void InitEnabledDataGrid()
		{
			// カラムスタイル作成
			DataGridTextBoxColumn[] colStyle = null;
			colStyle = new DataGridTextBoxColumn[]
				{
					new DataGridTextBoxColumn(),
					new DataGridTextBoxColumn(),
					new DataGridTextBoxColumn()
				};


			// テーブルデータ用カラム作成
			DataColumn[] column = null;

			string[] strDefaultValue = null;
			// Columns are ID, address and port in that order. Throughout the list layout, cell
			// indexes 0, 1 and 2 rely on this order.
			column = new DataColumn[]
				{
					new DataColumn(colID, typeof(string)),
					new DataColumn(colIPAddress, typeof(string)),
					new DataColumn(colPortNo, typeof(string))
				};

			// 指定デフォルト値設定
			strDefaultValue = new string[]
				{
					"0000",
					"000.000.000.000",
					"8501"
				};
			// Defaults fill every new row. Rows appended by a mouse click, Enter or Tab set only
			// the ID and the address, so their port comes from the "8501" default here.
			for (int i = 0; i < strDefaultValue.Length; i++)
				column[i].DefaultValue = strDefaultValue[i];

			// MappingName ties each style to the DataColumn of the same name, and the header shows
			// that name, so header text always equals the resource string.
			for (int i = 0; i < colStyle.Length; i++)
				colStyle[i].MappingName = colStyle[i].HeaderText = column[i].ColumnName;

			// データセット作成
			DataTable dataTable = new DataTable();
			dataTable.Columns.AddRange(column);


			Graphics grp = base.CreateGraphics();
			Font font = new Font(this.Font.Name, this.Font.Size);
			for (int i = 0; i < colStyle.Length; i++)
				grp.MeasureString(colStyle[i].HeaderText, font);
			font.Dispose();
			grp.Dispose();

			// カラム幅
            colStyle[0].Width = 47;
			// The widths 47, 125 and 85 add up to 257, the display width that the WidthChanged
			// handlers treat as the total to fill.
			colStyle[1].Width = 125;
            colStyle[2].Width = 85;

			// カラム幅改定通知ﾊﾝﾄﾞﾗ設定
			colStyle[0].WidthChanged += new EventHandler(DataGrid_IDWidthChanged);
			// Only the first two columns get handlers; the third column is the one resized to
			// absorb whatever width remains.
			colStyle[1].WidthChanged += new EventHandler(DataGrid_IPAddrWidthChanged);

			// テーブルスタイル作成
			DataGridTableStyle tableStyle = new DataGridTableStyle();
			tableStyle.GridColumnStyles.Clear();
			tableStyle.AllowSorting = false;
			tableStyle.GridColumnStyles.AddRange(colStyle);

			// テーブルスタイルをグリッドに登録
			this.dataGridDesSet.TableStyles.Clear();
			// Clearing first leaves exactly one table style, which the width and paint handlers
			// reach as TableStyles[0].
			this.dataGridDesSet.TableStyles.Add(tableStyle);
			// データセット設定
			this.dataGridDesSet.DataSource = dataTable;
			// ビュー作成
			DataView view = (DataView)((CurrencyManager)this.dataGridDesSet.BindingContext[dataGridDesSet.DataSource, dataGridDesSet.DataMember]).List;
			// 行の削除、追加可に設定
			view.AllowNew = true;
			// The view comes from the grid's CurrencyManager for the new DataSource, so these
			// permissions apply to the view the grid actually edits.
			view.AllowDelete = true;

			// 右クリックメニューの文字設定
			this.Delete.Text = rm.GetString("DEL");
			// 右クリックメニュー設定
			this.dataGridDesSet.ContextMenu = contextMenu_RightClick;	// 右クリックメニュー

			// グリッド内入力チェック設定
			dataTable.ColumnChanging += new DataColumnChangeEventHandler(DataGrid_ColumnChanging);
		}

		/// <summary>
		/// ﾘｽﾄﾚｼﾞｽﾀ入力不可にした場合
		/// ﾃｰﾌﾞﾙｽﾀｲﾙ編集
		/// </summary>
		private void InitDisabledDataGrid()
		{
			// カラムスタイル作成
			DataGridTextBoxColumn[] colStyle = null;
			colStyle = new DataGridTextBoxColumn[]
				{
					new DataGridTextBoxColumn(),
					new DataGridTextBoxColumn(),
					new DataGridTextBoxColumn()
				};


			// テーブルデータ用カラム作成
			DataColumn[] column = null;

			string[] strDefaultValue = null;
			// In this layout the address and port sit in cells 0 and 1, which is where
			// UpdateListView, SetDataGridItems_Disable and cbListReg_CheckedChanged read and write
			// them; the third column is a blank filler.
			column = new DataColumn[]
				{
					new DataColumn(colIPAddress, typeof(string)),
					new DataColumn(colPortNo, typeof(string)),
					new DataColumn(" ", typeof(string))
				};

			// 指定デフォルト値設定
			strDefaultValue = new string[]
				{
					"000.000.000.000",
					"8501",
					""
				};
			for (int i = 0; i < strDefaultValue.Length; i++)
				column[i].DefaultValue = strDefaultValue[i];

			for (int i = 0; i < colStyle.Length; i++)
			{
				colStyle[i].MappingName = colStyle[i].HeaderText = column[i].ColumnName;
				// Only the filler column is locked. Address and port stay editable and still pass
				// through DataGrid_ColumnChanging, which finds them by column name rather than by
				// position.
				if (i == 2)
					colStyle[i].ReadOnly = true;
			}
			// データセット作成
			DataTable dataTable = new DataTable();
			dataTable.Columns.AddRange(column);


			Graphics grp = base.CreateGraphics();
			Font font = new Font(this.Font.Name, this.Font.Size);
			for (int i = 0; i < colStyle.Length; i++)
				grp.MeasureString(colStyle[i].HeaderText, font);
			font.Dispose();
			grp.Dispose();

			// カラム幅
			colStyle[0].Width = 125;
			// Widths 125, 85 and 47 again total 257, the same as in the list-register layout.
			colStyle[1].Width = 85;
			colStyle[2].Width = 47;

			// カラム幅改定通知ﾊﾝﾄﾞﾗ設定
			colStyle[0].WidthChanged += new EventHandler(DataGrid_IPAddrWidthChanged);
			// Here the address and port columns carry the handlers. DataGrid_IPAddrWidthChanged
			// checks cbListReg to know that the address is column 0 in this layout.
			colStyle[1].WidthChanged += new EventHandler(DataGrid_PortNoWidthChanged);

			// テーブルスタイル作成
			DataGridTableStyle tableStyle = new DataGridTableStyle();
			tableStyle.GridColumnStyles.Clear();
			tableStyle.AllowSorting = false;
			tableStyle.GridColumnStyles.AddRange(colStyle);

			// テーブルスタイルをグリッドに登録
			this.dataGridDesSet.TableStyles.Clear();
			this.dataGridDesSet.TableStyles.Add(tableStyle);
			// データセット設定
			this.dataGridDesSet.DataSource = dataTable;
			// ビュー作成
			DataView view = (DataView)((CurrencyManager)this.dataGridDesSet.BindingContext[dataGridDesSet.DataSource, dataGridDesSet.DataMember]).List;
			// 行の削除、追加不可に設定
			view.AllowNew = false;
			// No rows can be added or deleted, so the layout keeps the single row that
			// UpdateListView inserts.
			view.AllowDelete = false;

			// 右クリックメニュー設定
			this.dataGridDesSet.ContextMenu = null;	// 右クリックメニュー

			// グリッド内入力チェック設定
			dataTable.ColumnChanging += new DataColumnChangeEventHandler(DataGrid_ColumnChanging);
		}
		#endregion
		#region DAPI&データグリッドからの値取得
		/// <summary>
		/// 最終行数を取得
		/// </summary>
		private int GetRowCount()
		{
			// Counts the rows of the DataTable bound to the grid, including rows the user added.
			// The cast requires a DataTable as DataSource, so a layout must be built before this
			// is called.
			return ((DataTable)this.dataGridDesSet.DataSource).Rows.Count;
		}

		/// <summary>
		/// Summaryで表示されるデータのIndex&Valueを作成
		/// </summary>
		/// <param name="strTitle">キー</param>
		/// <param name="strValue">Value</param>
		public override void AddSummary(string strTitle, string strValue)
		{
			// A list-register entry reported as OFF is left out of the summary entirely.
			if (strTitle == cbListReg.Text.ToString() && strValue == "OFF")
				return;

			// Entries are joined with commas as title=value. The title is the m_TitleTbl text for
			// the key when one exists, and an m_FooterTbl text may follow. E.g. with
			// m_TitleTbl["portno"] = "P" and an earlier entry present, AddSummary("portno",
			// "8501") appends ",P=8501".
			if (m_strSummary.Length > 0)
				m_strSummary += ",";
			string strTitleNew = strTitle;
			if (m_TitleTbl[strTitle] != null)
				strTitleNew = m_TitleTbl[strTitle].ToString();
			m_strSummary += (strTitleNew + "=" + strValue);
			if (m_FooterTbl[strTitle] != null)
				m_strSummary += m_FooterTbl[strTitle].ToString();
		}
		#endregion
		#region SetDataGridItems
		/// <summary>
		/// データグリッドに表示する
		/// </summary>
		/// <param name="bSave">保存が必要ならTrue</param>
		/// <returns>ArrayList</returns>
		private bool SetDataGrid(bool bSave)
		{
			bool ret = false;

			/// データグリッドデータの取得、設定
			if (cbListReg.Checked)
			{
				// The layout is chosen by the checkbox's current state, which DoDataExchange has
				// already set from the stored ListReg value.
				ret = SetDataGridItems_Enable(bSave);
				if(bSave == false && m_IsSummary == true)
				{
					// In summary mode each loaded ID becomes its own id=value entry, titled with
					// the ID column header.
					InitID();
					m_TitleTbl["id"] = this.colID;
					foreach (uint uiID in m_uiID)
						AddSummary("id", uiID.ToString());
				}
			}
			else
			{
				ret = SetDataGridItems_Disable(bSave);
				if(bSave == false && m_IsSummary == true)
				{
					m_TitleTbl["ipaddress"] = this.colIPAddress;					
					m_TitleTbl["portno"] = this.colPortNo;
					string IPAddressFmt = null;
					CheckValueRange(1, m_Item.sIPAddress, ref IPAddressFmt);
					string strPortNo = m_Item.uiPortNo.ToString();					
					AddSummary("ipaddress", IPAddressFmt);
					AddSummary("portno", strPortNo);
				}
			}

			return ret;
		}
		

		/// <summary>
		/// データグリッドに表示する
		/// </summary>
		/// <param name="bSave">保存が必要ならTrue</param>
		/// <returns>ArrayList</returns>
		private bool SetDataGridItems_Enable(bool bSave)
		{
			// Returns false when the list is rejected or when anything throws. The save branch
			// writes CustomCnt, IPAddress, PortNo and C0 to C3, while the two load branches fill
			// m_ListView and the grid.
			try
			{
				if (bSave)
				{
					string strID;
					string strIP;
					string strPortNo;

					// データグリッドに登録されている行数を調べる
					int len = GetRowCount();
					//----16進文字列操作---------------------------------
					if (len == 0)
					{
						// An empty list cannot be saved; at least one row is required.
						string strMsg = rm.GetString("ONE_SET");
						MessageBox.Show(this, strMsg, rm.GetString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning); 
						return false;
					}
					else if(len > KEY_KETH_LIST_ITEM_COUNT_MAX)
					{
						string strMsg_1 = rm.GetString("Too_Much_Setting");
						strMsg_1 = strMsg_1 + "\n" + rm.GetString("DEL_FIT");
						// The message takes the number of surplus rows as its {0} argument; e.g.
						// 70 rows against the limit of 64 asks the user to delete 6.
						strMsg_1 = string.Format(strMsg_1, len - KEY_KETH_LIST_ITEM_COUNT_MAX);
						MessageBox.Show(this, strMsg_1, rm.GetString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					// Duplicate IDs are refused, and the first repeated ID is shown in the
					// message.
					int sameID = SameIDExisted(len);
					if (sameID != -1)
					{
						string strMsg_2 = rm.GetString("ID_IDENTIFY");
						strMsg_2 = string.Format(strMsg_2, sameID);
						MessageBox.Show(this, strMsg_2, rm.GetString("WARN"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return false;
					}
					//---------------------------------------------------
					if (len < 10)
						m_api[string.Format("[node],{0}", "CustomCnt")] = "0" + len.ToString();
					else
						m_api[string.Format("[node],{0}", "CustomCnt")] = len.ToString();

					// CustomCnt has just been written as at least two digits, e.g. 5 rows give
					// "05" and 12 rows give "12". strHex supplies leading zeros for port padding,
					// and strApi collects the current group of sixteen entries.
					string strHex = "00000";
					string strApi = null;
					//---------------------------------------------------
					for (int i = 0; i < len; i++)
					{
						int j = 0;
						// データグリッドの値をいったん取り出す
						strID = dataGridDesSet[i, j].ToString();
						//--16進文字列操作-------------------
						IDConverter(ref strID, true);
						//-----------------------------------
						if(strApi == null)
							strApi = strID;
						else
							strApi = strApi + "," + strID;

						// The first row's address is also stored as plain text under IPAddress,
						// and its port under PortNo; these are the keys the single-row layout
						// reads back.
						strIP = dataGridDesSet[i, j+1].ToString();
						if(i == 0)
							m_api[string.Format("[node],{0}", "IPAddress")] = strIP;
						//--16進文字列操作-------------------
						IPConverter(ref strIP, true);
						//-----------------------------------
						strApi = strApi + "," + strIP;

						// Ports shorter than five digits are left-padded with zeros, e.g. "8501"
						// becomes "08501". PortConverter parses that back to 8501, so the padding
						// only shows in the PortNo key.
						strPortNo = dataGridDesSet[i, j+2].ToString();
						//ポートは５桁に必要。満たない場合、"0"をつける
						if (strPortNo.Length < 5)
							strPortNo = strHex.Substring(0, 5 - strPortNo.Length) + strPortNo;
						if(i == 0)
							m_api[string.Format("[node],{0}", "PortNo")] = strPortNo;
						//--16進文字列操作-------------------
						PortConverter(ref strPortNo, true);
						//-----------------------------------
						strApi = strApi + "," + strPortNo;

						// 16個単位で送信する
						if ((i+1) % 16 == 0)
						{
							// Every sixteenth entry closes a group: i = 15 writes C0, i = 31
							// writes C1, and so on up to i = 63, which writes C3.
							int iCount = i/16;
							string strCCount = "C" + iCount.ToString();
							m_api[string.Format("[node],{0}", strCCount)] = strApi;
							strApi = null;
						}
					}
					// The remaining slots up to 64 are filled with placeholder triples, so all
					// four group keys are written on every successful save. E.g. with 20 rows, C0
					// holds rows 0 to 15, C1 holds rows 16 to 19 plus 12 placeholders, and C2 and
					// C3 hold only placeholders.
					for(int i=len; i<KEY_KETH_LIST_ITEM_COUNT_MAX; i++)
					{
						// 不要識別ﾃﾞｰﾀ
						if(strApi == null)
							strApi = "--,--------,----";
						else
							strApi += ",--,--------,----";

						// 16個単位で送信する
						if ((i+1) % 16 == 0)
						{
							int iCount = i/16;
							string strCCount = "C" + iCount.ToString();
							m_api[string.Format("[node],{0}", strCCount)] = strApi;
							strApi = null;
						}
					}
				}
				// 初期化および読み込み出した場合
                else if (bFirstLoad_Enable == false)
				{
					uint uiCustomCnt = 0;
                    // CustomCnt gives the number of entries to read. A missing or non-numeric
                    // value throws, and the catch returns false.
                    uiCustomCnt = uint.Parse(m_api[string.Format("[node],{0}", "CustomCnt")].ToString());
					if (uiCustomCnt > KEY_KETH_LIST_ITEM_COUNT_MAX)
						uiCustomCnt = KEY_KETH_LIST_ITEM_COUNT_MAX;		// Unitは最大で64個
					// 読み込む機器数
					if (uiCustomCnt == 0)
					{
						// With no stored entries the list falls back to one default row.
						Set_m_ListView();
					}
					else
					{
						ListItem item;
						string strItem = null;
						// Entries are parsed from the group keys in order, and each group string
						// is cut from the front as its triples are taken.
						m_ListView.Clear();
						int uiLength;
						//---------------------------------------------------
						for (uint i = 0; i < uiCustomCnt; i++)
						{
							//strCCount
							if (i % 16 == 0)
							{
								// A new group string is loaded at entries 0, 16, 32 and 48, from
								// keys C0 to C3.
								uint uiCountNumber = i/16;
								string strCCount = "C" + uiCountNumber.ToString();
								strItem = m_api[string.Format("[node],{0}", strCCount)].ToString();
							}
							//「区切り」がない場合、-1をかえす
							uiLength = 0;
							uiLength = strItem.IndexOf(",");
							// 「ID,IP,PortNo」ではない値の場合
							if (uiLength == -1)
							{
								// A group with no comma holds no further triples, so i jumps to
								// the last index of that group and the loop's increment lands on
								// the next group's first entry; e.g. i = 18 becomes 31, then 32.
								i = (i / 16 + 1) * 16 - 1;
								continue;
							}

							//ID
							string strItemID = strItem.Substring(0, uiLength);

							// IDを16進文字列から戻す
							if (!IDConverter(ref strItemID, false))
							{
								// A placeholder ID such as "--" fails the hex parse. Cutting
								// uiLength + 15 characters drops the whole placeholder
								// "--,--------,----,", since 2 + 15 = 17 is its length. At the
								// last entry of a group nothing is cut, because the next entry
								// loads a fresh group string.
								if ((i+1) % 16 != 0)
									strItem = strItem.Substring(uiLength + 15);
								continue;
							}
							// The ID text is decimal by now, because IDConverter rewrote it in
							// place.
							item.uiID = uint.Parse(strItemID);
							strItem = strItem.Substring(uiLength + 1);

							//「区切り」がない場合、-1をかえす
							uiLength = 0;
							uiLength = strItem.IndexOf(",");
							if (uiLength == -1)
							{
								i = (i / 16 + 1) * 16 - 1;
								continue;
							}
							//IPアドレス情報
							string strItemIPAddress = strItem.Substring(0, uiLength);

							// IPアドレスを16進文字列から戻す
							if (!IPConverter(ref strItemIPAddress, false))
							{
								// 無効データの場合、次の情報に移る
								if ((i+1) % 16 != 0)
									strItem = strItem.Substring(uiLength + 6);
								// Cutting uiLength + 6 characters drops the bad address, the
								// comma, four port characters and the next comma, e.g. 8 + 6 = 14
								// for an eight-character address. Parsing then resumes at the next
								// triple.
								continue;
							}
							item.sIPAddress = strItemIPAddress;
							strItem = strItem.Substring(uiLength + 1);

							//「区切り」がない場合、-1をかえす
							uiLength = 0;
							uiLength = strItem.IndexOf(",");
							string strItemPortNo = null;
							// The port is the last field of a triple, so it ends at the next
							// comma, or at the end of the group string when no comma is left. In
							// mid-group, a missing comma also means no entries follow, so i is
							// moved to the group's end.
							if ((i+1) % 16 != 0)
							{
								//区切りがない場合
								if (uiLength == -1)
								{
									//iを16個単位の区切りまで進める
									i = (i / 16 + 1) * 16 - 1;
									strItemPortNo = strItem.Substring(0);
								}
								else
								{
									// ポート情報を取得
									strItemPortNo = strItem.Substring(0, uiLength);
								}
							}
							else
							{
								// 16個単位の最後の場合
								if (uiLength == -1)
									strItemPortNo = strItem.Substring(0);
								else
									strItemPortNo = strItem.Substring(0, uiLength);
							}

							// ポートを16進文字列から戻す
							if (!PortConverter(ref strItemPortNo, false))
							{
								// 無効データの場合、区切りかどうか確認
								if ((i+1) % 16 != 0 && uiLength != -1)
								strItem = strItem.Substring(uiLength + 1);
								continue;
							}
							// The port text is decimal by now. Cutting past the comma makes the
							// next iteration start at the next ID. Entries that fail
							// CheckValidateSetting are dropped without a message.
							item.uiPortNo = uint.Parse(strItemPortNo);
							// 区切りである場合に、最後の区切りだったかどうかを確認。
							if ((i+1) % 16 != 0 && uiLength != -1)
								strItem = strItem.Substring(uiLength + 1);	// set Next Item
							
							// Check Validation
							if (CheckValidateSetting(item))
								m_ListView.Add(item);
						}
					}
					// If every entry was skipped or dropped, the list falls back to the single
					// default row, so the grid has at least one row after this load.
					if(m_ListView.Count <= 0)
					{
						Set_m_ListView();
					}
					// UpdateListView(true) copies m_ListView into the grid. The flag then stops
					// later calls from re-reading m_api until the next load clears it.
					UpdateListView(true);
					this.bFirstLoad_Enable = true;
				}
				// データグリッドにすでに表示されている
				else
				{
					// Later calls, such as the one from cbListReg_CheckedChanged, rebuild the grid
					// from m_ListView. That list holds the rows last loaded, or the rows copied
					// out when the box was unchecked.
					UpdateListView(true);
					// Only a warning is shown here, since this branch just redisplays rows; the
					// 64-row limit is enforced when saving.
					if(this.GetRowCount() > KEY_KETH_LIST_ITEM_COUNT_MAX)
					{
						string strMsg_1 = rm.GetString("Too_Much_Setting");
						MessageBox.Show(this, strMsg_1, rm.GetString("WARN"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}

				//----------------------------------------------------------
				return true;
			}
			// エラー時
			catch
			{
				// Any exception, such as a failed parse of CustomCnt or a missing group key,
				// returns false; on save this makes DoDataExchange report failure.
				return false;
			}
		}

		/// <summary>
		/// リスト登録対象外でデータグリッドに表示する
		/// </summary>
		/// <param name="bSave">保存が必要ならTrue</param>
		/// <returns>ArrayList</returns>
		private bool SetDataGridItems_Disable(bool bSave)
		{
			try
			{
				if (bSave)
				{
					// データグリッドに登録されている行数を調べる
					int len = GetRowCount();
					if (len == 0)
					{
						string strMsg = rm.GetString("ONE_SET");
						MessageBox.Show(this, strMsg, rm.GetString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning); 
						return false;
					}
					
					//----------------------------------------------------------
					// PLC側の「①データ保存対象数」を設定する。
					m_api[string.Format("[node],{0}", "CustomCnt")] = "0" + len.ToString();

					// CustomCnt has just been written as "0" followed by the row count, e.g. "01"
					// for one row. strHex is the zero source for port padding.
					string strHex;
					strHex = "00000";

					// PLCのデーターを対応のフィールドに送信する。
					string IPAddr;
					string Port;
					//--16進文字列操作-------------------
					IPAddr = dataGridDesSet[0, 0].ToString();
					// The address is stored under IPAddress exactly as typed before IPConverter
					// replaces IPAddr with its eight hex digits.
					m_api[string.Format("[node],{0}", "IPAddress")] = IPAddr;
					IPConverter(ref IPAddr, true);
					//-----------------------------------
					Port = dataGridDesSet[0, 1].ToString();
					//ポートは５桁に必要。満たない場合、"0"をつける
					if (Port.Length < 5)
						Port = strHex.Substring(0, 5 - Port.Length) + Port;
					// PortNo receives the five-digit padded decimal text, e.g. "08501"; the hex
					// form is made next.
					m_api[string.Format("[node],{0}", "PortNo")] = Port;
					//--16進文字列操作-------------------
					PortConverter(ref Port, true);
					//-----------------------------------

					string strSended = "00," + IPAddr + "," + Port;

					// The single entry always takes ID 00 and slot 0 of C0; the other 15 slots of
					// C0 are placeholders.
					for (int i = 1; i < 16; i++)
					{
						strSended += ",--,--------,----";
					}
					m_api[string.Format("[node],{0}", "C0")] = strSended;
					// C1 to C3 get sixteen placeholders each, so the written layout has the same
					// 64 slots as a list-register save.
					for (int i = 1; i < 4; i++)
					{
						//--- ・ﾀﾞﾐｰﾃﾞｰﾀ送信（CCount) ---------------
						string strCCount = "C";
						strCCount += i.ToString();
						strSended = "--,--------,----";
						for (int j = 1; j < 16; j++)
						{
							strSended += ",--,--------,----";
						}
						m_api[string.Format("[node],{0}", strCCount)] = strSended;
					}
				}
				// 初期化および読み込み出した場合
				else if (bFirstLoad_Diable == false)
				{
					// The single row is loaded from the plain IPAddress and PortNo keys, not from
					// the group keys. A non-numeric PortNo throws, and the method returns false.
					ListItem item;
					item.uiID = 0;
					item.uiPortNo = uint.Parse(m_api[string.Format("[node],{0}", "PortNo")].ToString());
					item.sIPAddress = m_api[string.Format("[node],{0}", "IPAddress")].ToString();
					// Check Validation
					if (CheckValidateSetting(item))
						m_Item = item;
					else
						Set_m_Item();
					// An invalid stored address or port has already been replaced here by the
					// defaults from Set_m_Item.
					UpdateListView(false);
					this.bFirstLoad_Diable = true;
				}
				// データグリッドにすでに表示されている
				else
				{
					//----------------------------------------------------------
					UpdateListView(false);
				}

				//----------------------------------------------------------
				return true;
			}
			// エラー時
			catch
			{
				return false;
			}
		}
		#endregion
		#region データの16進制との対応
		#region IDの処理
		/// <summary>
		/// IDを16進制と対応
		/// </summary>
		/// <param name="strID">対応文字列</param>
		/// <param name="bSave">true:16進文字列へ変換、false:16進文字列から戻す</param> 
		/// <returns>対応したらtrue</returns>
		private bool IDConverter(ref string strID, bool bSave)
		{
			try
			{
				// Loading reads the text as hexadecimal and writes it back in decimal, e.g. "0A"
				// becomes "10". Text like "--" throws, which leaves strID unchanged and returns
				// false; the loader uses this to spot placeholders.
				if (bSave)
				{
					// Saving parses decimal text and keeps two hex digits, so only the low byte
					// survives: "10" becomes "0A", and 300 (0x12C) would become "2C".
					uint iCode = 0;
					iCode = uint.Parse(strID);
					// 16進数変換し1バイト変換を行う
					strID = ChangetoHexString(
						iCode,	// 変換する整数
						2);	// 1バイトで変換
				}
				else
					strID = Convert.ToUInt32(strID, 16).ToString();
				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion
		#region IPAddressの処理
		/// <summary>
		/// IPAddressを16進制と対応
		/// </summary>
		/// <param name="strIP">文字列配列</param>
		/// <param name="bSave">true:16進文字列へ変換、false:16進文字列から戻す</param> 
		/// <returns>対応したらtrue</returns>
		private bool IPConverter(ref string strIP, bool bSave)
		{
			try
			{
				string strResult = null;
				if (bSave)
				{
					string strData = strIP;
					uint iCode = 0;

					for (uint i = 0; i < 4; i++)
					{
						// IP番地を四つのセグメントと分ける
						if (i == 3)
						{
							iCode = uint.Parse(strData);
						}
						else
						{
							int iLength = strData.IndexOf(".");
							if (iLength == -1)
								return false;
							iCode = uint.Parse(strData.Substring(0, iLength));
							strData = strData.Substring(iLength+1);
						}
						// 16進数に変換
						strResult += ChangetoHexString(iCode, 2);
					}
				}
				else
				{
					if (strIP.Length != 8)
						return false;
					strResult = Convert.ToUInt32(strIP.Substring(0, 2), 16).ToString();
					strResult += ".";
					strResult += Convert.ToUInt32(strIP.Substring(2, 2), 16).ToString();
					strResult += ".";
					strResult += Convert.ToUInt32(strIP.Substring(2 * 2, 2), 16).ToString();
					strResult += ".";
					strResult += Convert.ToUInt32(strIP.Substring(2 * 3, 2), 16).ToString();
				}
				// strIP is replaced only after every part has converted, so on any failure the
				// caller keeps its original text.
				strIP = strResult;
				return true;
				
			}
			catch
			{
				return false;
			}
		}
		#endregion
		#region Portの処理
		/// <summary>
		/// Portを16進制と対応
		/// </summary>
		/// <param name="strPortNo">文字列</param>
		/// <param name="bSave">true:16進文字列へ変換、false:16進文字列から戻す</param> 
		/// <returns>対応したらtrue</returns>
		private bool PortConverter(ref string strPortNo, bool bSave)
		{
			try
			{
				if (bSave)
				{
					uint iCode = 0;
					// Saving writes four hex digits, e.g. "08501" parses to 8501 and becomes
					// "2135". Loading reverses this to "8501", and "----" throws and returns
					// false.
					iCode = uint.Parse(strPortNo);
					// 16進数に変換して4文字で表示
					strPortNo = ChangetoHexString(iCode, 4);
				}
				else
				{
					strPortNo = Convert.ToUInt32(strPortNo, 16).ToString();
				}
				return true;
			}
			// catch時
			catch
			{
				return false;
			}
		}
		#endregion
		#region 計算:10進数-->16進数
		/// <summary>
		/// Formats the lowest uiNum hex digits of uicode, for uiNum from 1 to 4, by masking one
		/// nibble at a time; higher bits are dropped. E.g. 8501 (0x2135) with 4 gives "2135", and
		/// 0x12C with 2 gives "2C". Any other uiNum returns null.
		/// </summary>
		private string ChangetoHexString(uint uicode, uint uiNum)
		{
			string strConvert = null;
			//10-->16
			char[] hex = "0123456789ABCDEF".ToCharArray();
			//0xABCD
			if(uiNum == 4)
			{
				strConvert = hex[((uicode & 0xf000) >> 12)].ToString();
				strConvert += hex[((uicode & 0x0f00) >> 8)].ToString();
				strConvert += hex[((uicode & 0x00f0) >> 4)].ToString();
				strConvert += hex[(uicode & 0x000f)].ToString();
			}
			//0xBCD
			else if(uiNum == 3)
			{
				strConvert = hex[((uicode & 0x0f00) >> 8)].ToString();
				strConvert += hex[((uicode & 0x00f0) >> 4)].ToString();
				strConvert += hex[(uicode & 0x000f)].ToString();
			}
			//0xCD
			else if(uiNum == 2)
			{
				strConvert = hex[((uicode & 0x00f0) >> 4)].ToString();
				strConvert += hex[(uicode & 0x000f)].ToString();
			}
			//0xD
			else if(uiNum == 1)
			{
				strConvert = hex[(uicode & 0x000f)].ToString();
			}
			return strConvert;
		}
		#endregion
		#endregion

		#region Reset and Initialize Values
		/// <summary>
		/// Summary用IDリストの初期化
		/// </summary>
		private void InitID()
		{
			// Rebuilt from m_ListView on each call, so the summary IDs match the list just loaded
			// from m_api; an empty list leaves m_uiID empty.
			m_uiID.Clear();
			if (m_ListView.Count == 0)
				return;
			for (int i = 0; i < m_ListView.Count; i++)
				m_uiID.Add(((ListItem)m_ListView[i]).uiID);
		}

		/// <summary>
		/// m_ListViewの初期化
		/// </summary>
		/// <returns></returns>
		public bool Set_m_ListView()
		{
			((DataTable)this.dataGridDesSet.DataSource).Clear();
			m_ListView.Clear();
			ListItem item;
			item.uiID = 0x00;
			item.sIPAddress = "000.000.000.000";
			item.uiPortNo = 0x2135;
			m_ListView.Add(item);
			return true;
		}

		/// <summary>
		/// ﾘｽﾄﾚｼﾞｽﾀ入力不可時にデータグリッドに設定される値の初期化
		/// </summary>
		/// <returns></returns>
		public bool Set_m_Item()
		{
			((DataTable)this.dataGridDesSet.DataSource).Clear();
			// m_Item gets the same defaults for the single-row layout. Because its port is now
			// nonzero, cbListReg_CheckedChanged will later copy the grid row back into it.
			m_Item.uiID = 0x00;
			m_Item.sIPAddress = "000.000.000.000";
			m_Item.uiPortNo = 0x2135;
			return true;
		}
		#endregion

		#region 検証設定DisableCount
		/// <summary>
		/// 設定値が有効かのチェック
		/// </summary>
		/// <param name="Item">ListItem型(ID, Port, IP)</param>
		/// <returns>チェック結果</returns>
		private bool CheckValidateSetting(ListItem Item)
		{
			// IDの検証
			uint id = Item.uiID;
			// The limits match CheckValueRange: ID up to 255, four octets up to 255, and port from
			// 1024 to 65535. Here, though, a malformed number throws instead of returning false,
			// so callers depend on their own catch.
			if (id < 0 || 255 < id)
			{
				return false;
			}

			// IPの検証
			string ip = Item.sIPAddress;
			uint ipValue = 0;
			// The address is split at three dots, with the remainder parsed as the fourth octet.
			// "1.2.3" returns false for the missing dot, while "1.2.3.4.5" throws when "4.5" is
			// parsed.
			for (uint i = 0; i < 4; i++)
			{
				if (i == 3)
				{
					ipValue = uint.Parse(ip);
				}
				else
				{
					int iLength = ip.IndexOf(".");
					if (iLength == -1)
						return false;
					ipValue = uint.Parse(ip.Substring(0, iLength));
					ip = ip.Substring(iLength + 1);
				}
				if (ipValue < 0 || 255 < ipValue)
				{
					return false;
				}
			}

			// ポートの検証
			uint PortNo = Item.uiPortNo;
			if (PortNo < 1024 || 65535 < PortNo)
			{
				return false;
			}
			return true;
		}
		#endregion

		#region 重複IDCount
		/// <summary>
		/// IDの重複有効かのチェック
		/// </summary>
		/// <param name="iListCnt">チェック対象行数</param>
		/// <returns>重複したID、なければ-1</returns>
		private int SameIDExisted(int iListCnt)
		{
			uint uiID = 0;
			uint uiCompareID = 0;
			// Every pair of rows is compared by the numeric value in cell 0, so "7" and "007"
			// count as the same ID; e.g. IDs 1, 5, 1 return 1. A non-numeric cell throws to the
			// caller.
			for (int i = 0; i < iListCnt; i++)
			{
				uiID = uint.Parse(dataGridDesSet[i, 0].ToString());
				for (int j = i + 1; j < iListCnt; j++)
				{
					uiCompareID = uint.Parse(dataGridDesSet[j, 0].ToString());
					if (uiID == uiCompareID)
						return (int)uiID;
				}
			}
			return -1;
		}
		#endregion

		#region ﾘｽﾄﾚｼﾞｽﾀ入力可/不可時動作
		/// <summary>
		/// データグリッドの表示を更新する
		/// </summary>
		/// <param name="bChecked">ﾘｽﾄﾚｼﾞｽﾀ入力可ならtrue</param>
		private void UpdateListView(bool bChecked)
		{
			// The rows of the bound table are rebuilt from m_ListView in the list layout, or from
			// m_Item in the single-row layout. The table must already have the matching columns
			// from InitEnabledDataGrid or InitDisabledDataGrid.
			DataTable table = (DataTable)this.dataGridDesSet.DataSource;
			table.Clear();

			if (bChecked)
			{
				for (int i = 0; i < m_ListView.Count; i++)
				{
					DataRow col = table.NewRow();
					table.Rows.Add(col);

					// Grid row i is the row just added, since the table was cleared first and
					// sorting is off in both layouts.
					dataGridDesSet[i, 0] = ((ListItem)m_ListView[i]).uiID.ToString();
					dataGridDesSet[i, 1] = ((ListItem)m_ListView[i]).sIPAddress;
					dataGridDesSet[i, 2] = ((ListItem)m_ListView[i]).uiPortNo.ToString();
					// Mono ではインデクサで埋めた行が編集中のまま残り、貼り付けの Copy() が既定値を取るため編集を終える
					col.EndEdit();
				}
			}
			else
			{
				DataRow col = table.NewRow();
				// Mono の DataGrid は AllowNew が false のビューに足した最初の行を描かないため、追加の間だけ許可する
				table.DefaultView.AllowNew = true;
				table.Rows.Add(col);
				table.DefaultView.AllowNew = false;

				// The single row's cells 0 and 1 are address and port, matching
				// InitDisabledDataGrid's column order.
				dataGridDesSet[0, 0] = m_Item.sIPAddress;
				dataGridDesSet[0, 1] = m_Item.uiPortNo.ToString();	
			}

			dataGridDesSet.DataSource = table;
		}

		/// <summary>
		/// ﾘｽﾄﾚｼﾞｽﾀﾁｪｯｸﾎﾞｯｸｽを変更した時
		/// </summary>
		/// <param name="sender">呼び出し元</param>
		/// <param name="e">EventArgsによるデータ</param>
		private void cbListReg_CheckedChanged(object sender, System.EventArgs e)
		{
			this.dataGridDesSet.TableStyles.Clear();
			// Each branch first saves the rows of the outgoing layout into memory, then builds the
			// other layout and fills it. As a result, toggling back and forth keeps both sets of
			// values.
			if (cbListReg.Checked)
			{
				//入力不可時の値を保持します
				if (m_Item.uiPortNo != 0x00)
				{
					//------16進文字列操作-------------------
					m_Item.sIPAddress = (dataGridDesSet[0, 0]).ToString();
					// m_Item's port is 0 only until a single-row load or Set_m_Item has set it.
					// Once it is set, the single grid row is copied back, so switching back later
					// restores the edited address and port.
					m_Item.uiPortNo = uint.Parse(dataGridDesSet[0, 1].ToString());
					//-----------------------------------
				}

				this.linkExport.Enabled = true;
				this.linkImport.Enabled = true;

				InitEnabledDataGrid();
				// Passing false runs a load branch: from m_api while bFirstLoad_Enable is still
				// false, and otherwise from m_ListView.
				SetDataGridItems_Enable(false);
			}
			// ﾁｪｯｸを外した場合
			else
			{
				// Every row of the list layout is copied into m_ListView, reading ID, address and
				// port from cells 0, 1 and 2, before the layout is replaced.
				m_ListView.Clear();
				ListItem item;
				//------16進文字列操作-------------------
				for(int i=0; i<GetRowCount(); i++)
				{
					item.uiID = uint.Parse(dataGridDesSet[i, 0].ToString());
					item.sIPAddress = dataGridDesSet[i, 1].ToString();
					item.uiPortNo = uint.Parse(dataGridDesSet[i, 2].ToString());
					m_ListView.Add(item);
				}
				//-----------------------------------
				
				this.linkExport.Enabled = false;
				this.linkImport.Enabled = false;
				
				InitDisabledDataGrid();
				// As with the other branch, the single row comes from m_api on first use after a
				// load and from m_Item after that.
				SetDataGridItems_Disable(false);
			}
		}
		#endregion

		#region ﾃｰﾌﾞﾙｽﾀｲﾙ ｶﾗﾑ幅改定ﾊﾝﾄﾞﾗ
		/// <summary>
		/// IDの列の幅を変更する
		/// </summary>
		private void DataGrid_IDWidthChanged(object sender, System.EventArgs e)
		{
			// データグリッドの表示ｴﾘｱ
			int gridWidth = 257;		// 左端ﾎﾞｰﾀﾞｰ分を除く

			// ｽｸﾛｰﾙﾊﾞｰが表示されている場合
			if (IsVScrollBarVisible())
			{
				// The available width is 257 pixels, the sum of the starting widths, less the
				// scroll bar's width while one shows. When the ID column drops below its 47-pixel
				// start, or the three widths no longer fill the area, the third column gets the
				// remainder. E.g. with a 17-pixel bar: 240 - 47 - 125 = 68.
				gridWidth -= System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
			}

			// 現在の設定ｻｲｽﾞに不整合が発生した場合
			if (dataGridDesSet.TableStyles[0].GridColumnStyles[0].Width < 47 ||
				dataGridDesSet.TableStyles[0].GridColumnStyles[0].Width +
				dataGridDesSet.TableStyles[0].GridColumnStyles[1].Width +
				dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width < gridWidth)
			{
				// 残りの領域を第三ｶﾗﾑに与える
                dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width = gridWidth - 
					dataGridDesSet.TableStyles[0].GridColumnStyles[0].Width -
					dataGridDesSet.TableStyles[0].GridColumnStyles[1].Width;
			}	
		}

		/// <summary>
		/// IPアドレスの列の幅を変更する
		/// </summary>
		private void DataGrid_IPAddrWidthChanged(object sender, System.EventArgs e)
		{
			// データグリッドの表示ｴﾘｱ
			int gridWidth = 257;		// 左端ﾎﾞｰﾀﾞｰ分を除く

			// ｽｸﾛｰﾙﾊﾞｰが表示されている場合
			if (IsVScrollBarVisible())
			{
				// Same rule for the address column, whose minimum is 125 pixels.
				gridWidth -= System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
			}			

			// The address column is index 1 in the list layout and index 0 in the single-row
			// layout.
			int col = 0;
			if (cbListReg.Checked)
				col = 1;

			// 現在の設定ｻｲｽﾞに不整合が発生した場合
			if (dataGridDesSet.TableStyles[0].GridColumnStyles[col].Width < 125 ||
				dataGridDesSet.TableStyles[0].GridColumnStyles[0].Width +
				dataGridDesSet.TableStyles[0].GridColumnStyles[1].Width +
				dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width < gridWidth)
			{
				// 残りの領域を第三ｶﾗﾑに与える
				dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width = gridWidth -
					dataGridDesSet.TableStyles[0].GridColumnStyles[0].Width -
					dataGridDesSet.TableStyles[0].GridColumnStyles[1].Width;
			}
		}

		/// <summary>
		/// ポートNoの列の幅を変更する
		/// </summary>
		private void DataGrid_PortNoWidthChanged(object sender, System.EventArgs e)
		{
			// データグリッドの表示ｴﾘｱ
			int gridWidth = 257;		// 左端ﾎﾞｰﾀﾞｰ分を除く

			// ｽｸﾛｰﾙﾊﾞｰが表示されている場合
			if (IsVScrollBarVisible())
			{
				// Same rule for the port column, checked at index 1 where the single-row layout
				// puts it, with an 85-pixel minimum; the filler column takes the remainder.
				gridWidth -= System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
			}

			// 現在の設定ｻｲｽﾞに不整合が発生した場合
			if (dataGridDesSet.TableStyles[0].GridColumnStyles[1].Width < 85 ||
				dataGridDesSet.TableStyles[0].GridColumnStyles[0].Width +
				dataGridDesSet.TableStyles[0].GridColumnStyles[1].Width +
				dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width < gridWidth)
			{
				// 残りの領域を第三ｶﾗﾑに与える
				dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width = gridWidth -
					dataGridDesSet.TableStyles[0].GridColumnStyles[0].Width -
					dataGridDesSet.TableStyles[0].GridColumnStyles[1].Width;
			}
		}
		#endregion

		#region DataGrid内入力規制ﾁｪｯｸ
		/// <summary>
		/// 設定時値のﾁｪｯｸ判別
		/// </summary>
		/// <param name="sender">呼び出し先</param>
		/// <param name="e">DataColumnChangeEventArgs</param>
		private void DataGrid_ColumnChanging(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			//--1-------------------------------------------
			string strOldValue = e.Row[e.Column].ToString();//元の値
			// This runs before a cell value is stored. A valid entry is replaced by its normalised
			// form, and an invalid one is reverted to the old value after an error message.
			string strNewValue = e.ProposedValue.ToString();//設定値
			int iColumn = 0;
			
			// Columns are matched by name rather than position, so one handler serves both
			// layouts; the blank filler column is ignored.
			if (e.Column.ColumnName.Equals(this.colID))
			{
				iColumn = 0;
			}
			else if (e.Column.ColumnName.Equals(this.colIPAddress))
			{
				iColumn = 1;
			}
			else if (e.Column.ColumnName.Equals(this.colPortNo))
			{
				iColumn = 2;
			}
			else
				return;

			//--2-------------------------------------------
			string strNewFmt = null;
			if (CheckValueRange(iColumn, strNewValue, ref strNewFmt))
			{
				// 設定値が範囲内の場合、整形した値に設定
				e.ProposedValue = strNewFmt;	
				return ;
			}
			//--4-------------------------------------------
			else
			{
				// エラーだったらメッセージ出す
				uint uiMinRange;
				uint uiMaxRange;
				string sRange;
				// The message gives the column's allowed range: 0 - 255 for IDs, the dotted range
				// for addresses, and 1024 - 65535 for ports.
				if (iColumn == 0)
				{
					uiMinRange = 0;
					uiMaxRange = 255;
					sRange = uiMinRange + " - " + uiMaxRange;
				}
				else if (iColumn == 1)
				{
					sRange = "000.000.000.000 - 255.255.255.255";
				}
				else
				{
					uiMinRange = 1024;
					uiMaxRange = 65535;
					sRange = uiMinRange + " - " + uiMaxRange;
				}
				ShowRangeError(sRange);
				// Setting the proposed value back to the old text cancels the edit without raising
				// an exception.
				e.ProposedValue = strOldValue;					
				return ;	
			}
		}	

		/// <summary>
		/// 範囲内値のﾁｪｯｸ判別
		/// </summary>
		/// <param name="iColumnNo">呼び出し先ｺﾗﾑ番号</param>
		/// <param name="strCurrentValue">現在入力文字列</param>
		/// <param name="strNewFmt">更新する文字列</param>
		/// <returns>範囲内値ならtrue、そうでなければfalse</returns>
		private bool CheckValueRange(int iColumnNo, string strCurrentValue, ref string strNewFmt)
		{
			try
			{
				// Any parse failure, including negative or non-numeric text, lands in the catch
				// and returns false. strNewFmt is assigned only on success.
				uint uiNew = 0;
				// ID列の場合
				if (iColumnNo == 0)
				{
					// 0 ～ 255ならOK
					uiNew = uint.Parse(strCurrentValue);
					if (uiNew < 0 || 255 < uiNew) 
						return false;
					// ToString drops leading zeros, e.g. "007" becomes "7".
					strNewFmt = uiNew.ToString();
				}
					// IPaddress情報の場合
				else if (iColumnNo == 1)
				{
					// The address is split at dots the same way as in CheckValidateSetting. On
					// success each octet is written zero-padded to three digits.
					uint[] ip = new uint[4];
					string sStr = null;
					string strData = strCurrentValue;
					for (uint i = 0; i < 4; i++)
					{
						if (i == 3)
						{
							ip[i] = uint.Parse(strData);					
						}
						else
						{
							int iLength = strData.IndexOf(".");
							if (iLength == -1)
								return false;
							sStr = strData.Substring(0, iLength);
							ip[i] = uint.Parse(sStr);
							strData = strData.Substring(iLength + 1);
						}
						// 0 ～ 255ならOK
						if (ip[i] < 0 || 255 < ip[i]) 
							return false;
					}
					strNewFmt = string.Format("{0:000}.{1:000}.{2:000}.{3:000}", 
						ip[0],
						ip[1], 
						ip[2],
						ip[3]);
				}
					//Portの場合
				else
				{
					uiNew = uint.Parse(strCurrentValue);
					// Ports below 1024 are refused. The padded save form such as "08501" still
					// passes, because it parses to 8501.
					if (uiNew < 1024 || 65535 < uiNew) 
						return false;
					strNewFmt = uiNew.ToString();
				}
				return true;
			}
				// エラー時
			catch
			{
				return false;
			}
		}
		#endregion

		#region IDとか右クリックﾒﾆｭｰ制御
		/// <summary>
		/// 右クリック時、データグリッドに表示されているかの制御
		/// </summary>
		private void dataGridDesSet_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				// Only the list layout reacts. Each press first removes the context menu, so the
				// menu appears only when a right click lands on a row that is already selected.
				if (cbListReg.Checked)
				{
					dataGridDesSet.ContextMenu = null;
					// RowNumber is the current row before this click takes effect; it is compared
					// with the clicked row below.
					int m_row = dataGridDesSet.CurrentCell.RowNumber;
					System.Windows.Forms.DataGrid.HitTestInfo ht = dataGridDesSet.HitTest(e.X, e.Y);
                    if (ht.Type == System.Windows.Forms.DataGrid.HitTestType.Cell)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            // 例:開いた時点で行が2個の場合、
                            // 2個目を右クリックしても3個目のmessageが出てきますので、
                            // さらに、"ht.Row == GetRowCount()"を追加しました。
                            if (ht.Row > m_row && GetRowCount() == ht.Row)
                            {
                                DataTable table = (DataTable)dataGridDesSet.DataSource;
                                DataRow col = table.NewRow();
                                table.Rows.Add(col);

                                int comColType = Int32.Parse(dataGridDesSet[(ht.Row) - 1, 0].ToString()) + 1;
                                if (comColType > 255)
                                    comColType = 0;
                                col[0] = comColType.ToString();
                                string comColIP = dataGridDesSet[(ht.Row) - 1, 1].ToString();

                                IncrementIPAddr(ref comColIP);
                                col[1] = (string)comColIP;
                                dataGridDesSet.DataSource = table;
                            }
                            else if (GetRowCount() == 0)
                            {
                                // With no rows at all, a click adds a first row with ID 0 and
                                // address 000.000.000.000.
                                DataTable table = (DataTable)dataGridDesSet.DataSource;
                                DataRow col = table.NewRow();
                                table.Rows.Add(col);
                                col[0] = "0";
                                col[1] = (string)"000.000.000.000";
                                dataGridDesSet.DataSource = table;
                            }
                        }
                        else if (e.Button == MouseButtons.Right)
                        {
                            // The menu is restored only when the clicked row is selected, so
                            // Delete_Click acts on a selection the user can see.
                            for (int i = 0; i < GetRowCount(); i++)
                            {
                                if (dataGridDesSet.IsSelected(i) && ht.Row == i)
                                {
                                    //--右クリックメニュー設定-----------
                                    dataGridDesSet.ContextMenu = contextMenu_RightClick;
                                }
                            }
                        }
                    }
                    else if (ht.Type == System.Windows.Forms.DataGrid.HitTestType.RowHeader)
                    {
                        if ((e.Button == MouseButtons.Right))
                        {
                            for (int i = 0; i < GetRowCount(); i++)
                            {
                                if (dataGridDesSet.IsSelected(i) && ht.Row == i)
                                {
                                    //--右クリックメニュー設定-----------
                                    dataGridDesSet.ContextMenu = contextMenu_RightClick;
                                }
                            }
                        }
                    }
                }
			}
			// catch時
			catch
			{
				// 何もしない
			}
		}

		/// <summary>
		/// IPの更新
		/// </summary>
		/// <param name="strIPAddr">文字列</param>
		private void IncrementIPAddr(ref string strIPAddr)
		{
			try
			{
				uint[] ip = new uint[4];
				string sStr = null;
				string strData = strIPAddr;
				bool bCalculateComplete = false;

				// The address is parsed into four octets. Text that splits badly stops the loop
				// and leaves the remaining octets at 0, while a parse exception leaves strIPAddr
				// unchanged.
				for (uint i = 0; i < 4; i++)
				{
					if (i == 3)
					{
						ip[i] = uint.Parse(strData);					
					}
					else
					{
						int iLength = strData.IndexOf(".");
						if (iLength == -1)
							break;
						else
						{
							sStr = strData.Substring(0, iLength);
							ip[i] = uint.Parse(sStr);
							strData = strData.Substring(iLength + 1);
						}
					}
					if (ip[i] < 0 || 255 < ip[i]) 
						break;
				}

				for (uint i = 4; i > 0; i--)
				{
					if (ip[i-1] + 1 <= 255)
					{
						bCalculateComplete = true;
						ip[i-1]++;
						break;
					}
					else
					{
						ip[i-1] = 0;
					}
				}
				if (bCalculateComplete == false)
				{
					ip[0] = 0;
					ip[1] = 0;
					ip[2] = 0;
					ip[3] = 0;
				}
				strIPAddr = string.Format("{0:000}.{1:000}.{2:000}.{3:000}", 
					ip[0],
					ip[1], 
					ip[2],
					ip[3]);
			}
			catch
			{
				// 何もしない
			}
		}
		#endregion

		#region DataGrid上Keyboard制御
		/// <summary>
		/// グリッドの制御、
		/// 通知を渡す
		/// </summary>
		/// <param name="msg">Message</param>
		/// <param name="keyData">Enter, Ctrl+C, Ctrl+V, Tab key</param>
		protected override bool  ProcessCmdKey(ref Message msg, Keys keyData)
		{
			try
			{
				// ﾘｽﾄﾚｼﾞｽﾀを登録する場合に有効
				if (this.cbListReg.Checked)
				{
					// ctrl+C
					if (keyData == (Keys.C | Keys.Control))
					{
						// Ctrl+C copies the selected rows into m_clipboard, a list held by this
						// control rather than the system clipboard. The key goes on to the base
						// only when no row was selected.
						m_clipboard.Clear();
						for (int i = 0; i < GetRowCount(); i++)
						{
							if (dataGridDesSet.IsSelected(i))
							{
								ListItem item;
								item.uiID = uint.Parse(dataGridDesSet[i, 0].ToString());
								item.sIPAddress = dataGridDesSet[i, 1].ToString();
								item.uiPortNo = uint.Parse(dataGridDesSet[i, 2].ToString());
								m_clipboard.Add(item);
							}
						}
						if (m_clipboard.Count == 0)
							return base.ProcessCmdKey(ref msg, keyData);
						else
							return true;
					}
						// ctrl+V
					else if (keyData == (Keys.V | Keys.Control))
					{
						// Ctrl+V with nothing copied falls through to normal key processing.
						if(m_clipboard.Count == 0)
							return base.ProcessCmdKey(ref msg, keyData);
	
						// Rows are inserted at the first selected row, or appended when no row is
						// selected.
						int CurIdx = GetRowCount();
						for (int i = 0; i < GetRowCount(); i++)
						{
							if (dataGridDesSet.IsSelected(i))
							{
								CurIdx = i;
								break;
							}
						}
						bool bflag = false;

						// bflag marks a paste at the end, or a paste of a single copied row onto
						// the last row when that row holds the same values.
						if (CurIdx == GetRowCount() ||
							(CurIdx == (GetRowCount()-1) && m_clipboard.Count == 1 &&
							((ListItem)m_clipboard[0]).uiID.ToString() == dataGridDesSet[GetRowCount()-1, 0].ToString() &&
							((ListItem)m_clipboard[0]).sIPAddress == dataGridDesSet[GetRowCount()-1, 1].ToString() &&
							((ListItem)m_clipboard[0]).uiPortNo.ToString() == dataGridDesSet[GetRowCount()-1, 2].ToString()))
						{
							bflag = true;
						}

						DataTable table = (DataTable)dataGridDesSet.DataSource;
						for (int i = 0; i < m_clipboard.Count; i++)
						{
							DataRow col = table.NewRow();
							table.Rows.InsertAt(col, (CurIdx + i));

							col[0] = ((ListItem)m_clipboard[i]).uiID.ToString();
							col[1] = ((ListItem)m_clipboard[i]).sIPAddress;
							col[2] = ((ListItem)m_clipboard[i]).uiPortNo.ToString();
						}
						if (bflag == false)
						{
							// Otherwise the grid is bound to a copy of the table. The copy is a
							// new object with no event subscribers, so DataGrid_ColumnChanging is
							// attached to it again to keep validation.
							DataTable temp_table = null;
							temp_table = table.Copy();
							temp_table.ColumnChanging += new DataColumnChangeEventHandler(DataGrid_ColumnChanging);
							dataGridDesSet.DataSource = temp_table;
						}
						else
						{
							dataGridDesSet.DataSource = table;
						}
						// The first pasted row becomes current and every pasted row is selected.
						dataGridDesSet.CurrentRowIndex = CurIdx;
						for(int i=0; i<m_clipboard.Count; i++)
							dataGridDesSet.Select(CurIdx + i);
						return true;
					}
					// Enter
					else if (keyData == Keys.Return && dataGridDesSet.ContainsFocus)
					{
						int iRow;
						iRow = dataGridDesSet.CurrentCell.RowNumber;
						// Enter on the last row appends a row like the mouse handler does:
						// previous ID plus one, wrapping 255 to 0, and the previous address
						// incremented; the new row then becomes current. On any other row, Enter
						// keeps its normal behaviour.
						if (GetRowCount() == iRow + 1)
						{
							DataTable table = (DataTable)dataGridDesSet.DataSource;
							DataRow col = table.NewRow();
							table.Rows.Add(col);

							int comColType = Int32.Parse(dataGridDesSet[iRow, 0].ToString()) + 1;
							if (comColType > 255)
								comColType = 0;
							col[0] = comColType.ToString();
							string comColIP = dataGridDesSet[iRow, 1].ToString();

							IncrementIPAddr(ref comColIP);
							col[1] = (string)comColIP;
							this.dataGridDesSet.DataSource = table;
							dataGridDesSet.CurrentRowIndex = iRow + 1;
							return true;
						}

						return base.ProcessCmdKey(ref msg, keyData);
					}
					// Tab
					else if (keyData == (Keys.Tab) && this.dataGridDesSet.Focused)
					{
						if (GetRowCount() == 0)
						{
							DataTable table = (DataTable)dataGridDesSet.DataSource;
							DataRow col = table.NewRow();
							table.Rows.Add(col);
							col[0] = "0";
							col[1] = (string)"000.000.000.000";
							dataGridDesSet.DataSource = table;
							return true;

						}
						return base.ProcessCmdKey(ref msg, keyData);
					}
					return base.ProcessCmdKey(ref msg, keyData);
				}

				return base.ProcessCmdKey(ref msg, keyData);
			}
			catch
			{
				// Any exception during these edits falls back to the default key handling.
				return base.ProcessCmdKey(ref msg, keyData);
			}
		}

		/// <summary>
		/// 選択した行をﾘｽﾄから削除する
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">EventArgs</param>
		private void Delete_Click(object sender, System.EventArgs e)
		{
			uint cnt = 0;
			// The selected indexes are gathered in ascending order before any row is removed.
			int[] list = new int[GetRowCount()];
			for (int i = 0; i < GetRowCount(); i++)
			{
				if (dataGridDesSet.IsSelected(i))
				{
					list[cnt] = i;
					cnt++;
				}
			}
			if (cnt == 0)
				return ;		// 選択された行がない場合
			
			DataTable table = (DataTable)dataGridDesSet.DataSource;
			for (int i = 0; i < (int)cnt; i++)
			{
				// E.g. with rows 1 and 3 selected, row 1 is removed first, so old row 3 is then at
				// index 3 - 1 = 2.
				table.Rows.RemoveAt(list[i] - i);	// 削除済みの行数分インデックスをずらす
			}
            dataGridDesSet.DataSource = table;
		}
		#endregion

		#region ｽｸﾛｰﾙﾊﾞｰ動作制御
		/// <summary>
		/// ｽｸﾛｰﾙﾊﾞｰの動作制御
		/// </summary>
		private void dataGridDesSet_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// In the list layout, the third column's width tracks the vertical scroll bar: it
			// shrinks once when the bar appears and grows back once when the bar disappears.
			// bVScroll records the last adjustment, so repeated paints do not apply it again.
			if (cbListReg.Checked)
			{
				// 垂直ｽｸﾛｰﾙﾊﾞｰのｻｲｽﾞを第３カラムの幅より減算
				if (bVScroll == false && IsVScrollBarVisible())
				{

					dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width -=
						System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
					bVScroll = true;
					return;
				}
					// 垂直ｽｸﾛｰﾙﾊﾞｰが非表示になったら第３カラムの幅を初めの値に戻す
				else if (bVScroll && IsVScrollBarVisible() == false)
				{
					bVScroll = false;
					dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width +=
						System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
					return;
				}
			}
		}

		/// <summary>
		/// 垂直ｽｸﾛｰﾙﾊﾞｰが表示中かどうかを返す
		/// </summary>
		/// <returns></returns>
		private bool IsVScrollBarVisible()
		{
			// 垂直ｽｸﾛｰﾙﾊﾞｰが見つかったら、表示中かどうかを返す
			foreach (Control ctrl in dataGridDesSet.Controls)
			{
				// Only a child whose type is exactly VScrollBar counts, and the first one found
				// decides. Without one, the bar is treated as hidden.
				if (ctrl.GetType().Equals(typeof(VScrollBar)))
				{
					return ctrl.Visible;
				}
			}
			// そうでなければfalseを返す
			return false;
		}
		#endregion

		#region ﾃﾞﾌｫﾙﾄﾎﾞﾀﾝ
		/// <summary>
		/// ﾃﾞﾌｫﾙﾄﾎﾞﾀﾝのｸﾘｯｸ時
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">EventArgs</param>
		private void bnDefault_Click(object sender, System.EventArgs e)
		{
			SetDefaultValue(true);
		}
		#endregion

		#region デフォルト値設定
		/// <summary>
		/// ﾃﾞﾌｫﾙﾄﾎﾞﾀﾝｸﾘｯｸした時
		/// </summary>
		/// <param name="bConfirm"></param>
		/// <param name="strTitle"></param>
		/// <returns>UInt32.MaxValue、0</returns>
		public override uint SetDefaultValue(bool bConfirm, string strTitle)
		{
			// With more than one row in the list layout, an extra resource message is placed
			// before the usual confirmation question.
			string	strMessage = null;
			if(cbListReg.Checked  &&  GetRowCount() > 1)
			{
				strMessage = rm.GetString("ReStoreDefault");
				strMessage = strMessage + "\n" + m_rmString.GetString("QuestionDefault");
			}
			else
				strMessage = m_rmString.GetString("QuestionDefault");
				
			// Dialog IF
			if( bConfirm &&	DialogResult.Cancel == MessageBox.Show(this, strMessage, strTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) )
			{
				// Cancel returns UInt32.MaxValue and changes nothing. The second button, Cancel,
				// is the default, so pressing Enter also cancels.
				return System.UInt32.MaxValue;
			}

			// Default Proc.
			return SetDefaultValue();
		}
		#endregion

		#region csvとのio
		/// <summary>
		/// Positions of the ID, address and port columns, used as indexes into iPos.
		/// </summary>
		private enum CSV_INFO			// Column number
		{
			ID		= 0,
			IPADDR	= 1,
			PORTNO	= 2,
		};
		private OpenFileDialog ImportFileDialog;

		/// <summary>
		/// インポートファイルを指す
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">LinkLabelLinkClickedEventArgs</param>
		private void linkImport_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// The import runs in three steps and stops at the first failure. ReadCsv loads the
				// lines, GetCsvRowTitleIndex finds the header columns, and SetfromCsv validates
				// every row before it replaces the grid.
				if (ImportFileDialog.ShowDialog() == DialogResult.OK)
				{
					EditDriver.CsvRecord[] record = null;

					// csvから読み込む
					bool bRet = ReadCsv(ImportFileDialog.FileName, ref record);
					// ReadCsv has already shown its own message when it returns false, so no
					// second message appears.
					if (bRet == false)
						return;
					if (record == null)
					{
						System.Windows.Forms.MessageBox.Show(
							rm.GetString("ImportError"),
							rm.GetString("ImportTitle"),
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
						return;
					}

					// タイトル取得
					Hashtable hashTbl = new Hashtable();

					bRet = GetCsvRowTitleIndex(record, ref hashTbl);
					if(bRet == false)
					{
						System.Windows.Forms.MessageBox.Show(
							rm.GetString("ImportError"),
							rm.GetString("ImportTitle"),
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
						return;
					}

					// 取得したCSVからリストを更新
					bRet = SetfromCsv(hashTbl, record);
					if (bRet == false)
					{
						System.Windows.Forms.MessageBox.Show(
							rm.GetString("ImportError"),
							rm.GetString("ImportTitle"),
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
						return;
					}
				}
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show(
					rm.GetString("ImportError"),
					rm.GetString("ImportTitle"),
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// 設定したcsvﾌｧｲﾙを読み込む
		/// </summary>
		/// <param name="strFileName">読み込みファイル名</param>
		/// <param name="record">保存するシートポインタ(EditDriver.CsvRecord[])</param>
		/// <returns>成功ならtrue、失敗ならfalse</returns>
		private bool ReadCsv(string strFileName, ref EditDriver.CsvRecord[] record)
		{
			System.IO.StreamReader sr = null;
			try
			{
				// file open (check for Unicode)
				System.IO.FileStream fs;
				fs = new System.IO.FileStream(strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);

				// A file starting with bytes FE FF, the big-endian UTF-16 byte order mark, is
				// rejected, because the text is read as Shift-JIS below. The second byte is read
				// only when the first one matches.
				if (fs.ReadByte() == 0xfe && fs.ReadByte() == 0xff )
				{
					fs.Close();
					System.Windows.Forms.MessageBox.Show(
						rm.GetString("ImportError"),
						rm.GetString("ImportTitle"),
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error);
					return false;
				}
				fs.Close();

				// Shift-JIS
				sr = new System.IO.StreamReader(strFileName, System.Text.Encoding.GetEncoding(932));

				// The file is read twice: once to count non-empty lines so the record array can be
				// sized, then again to fill it, skipping the same blank lines.
				int nLength = 0;
				string sRead;

				//文字行の読み取り
				while ((sRead = sr.ReadLine()) != null)
				{
					if (sRead.Length == 0)
						continue;// Skip blank line
					++nLength;
				}
				sr.Close();
				if (nLength < 2)	// only title or less than
				{
					System.Windows.Forms.MessageBox.Show(
						rm.GetString("ImportError"),
						rm.GetString("ImportTitle"),
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error);
					return false;
				}
				record = new EditDriver.CsvRecord[nLength];
				sr = new System.IO.StreamReader(strFileName, System.Text.Encoding.GetEncoding(932));

				// Read csv
				int nCount = 0;
				// The count check keeps writes inside the array even if the second pass finds more
				// non-empty lines than the first.
				while ((nCount < nLength) && ((sRead = sr.ReadLine()) != null))
				{
					if (sRead.Length == 0)
						continue;// Skip blank line
					record[nCount++] = new EditDriver.CsvRecord(sRead);
				}
				sr.Close();
				return true;
			}
			catch ( System.Exception e )
			{
				System.Windows.Forms.MessageBox.Show(
					e.Message,
					rm.GetString("ImportTitle"),
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				
				// On failure the exception text is shown and the reader is closed if it was
				// opened; errors from Close are ignored.
				try{if(sr != null) sr.Close();}catch{}
				return false;
			}
		}

		/// <summary>
		/// Mapping制作する
		/// </summary>
		/// <param name="hsTable">マッピング情報をこの変数の中に保存する</param>
		/// <param name="record">csv from read information</param>
		/// <returns>true if success. false if failure.</returns>
		private bool GetCsvRowTitleIndex(EditDriver.CsvRecord[] record, ref Hashtable hsTable)
		{
			// Finds the header row and each title's column. Cells are compared in upper case
			// against ID, IP ADDRESS and PORT NO.; each column index found goes into iPos, and its
			// row index into hsTable. It returns true even when nothing is found, so the real
			// check is done by SetfromCsv on iPos.
			iPos[(int)CSV_INFO.ID] = -1;
			iPos[(int)CSV_INFO.IPADDR] = -1;
			iPos[(int)CSV_INFO.PORTNO] = -1;
			// Check all record information and Column. Last Column must be "".
			int row = 0;
			for (int i = 0; i < record.Length; i++)
			{
				string strCol = null;
				for (int j = 0; j < record[i].Cols.Length; j++)
				{
					strCol = record[i].Cols[j];
					strCol = strCol.ToUpper();
					if( strCol == "ID" || strCol == "IP ADDRESS" || strCol == "PORT NO.")
					{
						// A title cell on a different row from the last one resets all positions,
						// so the last row holding titles wins.
						if (row != i)
						{
							iPos[(int)CSV_INFO.ID] = -1;
							iPos[(int)CSV_INFO.IPADDR] = -1;
							iPos[(int)CSV_INFO.PORTNO] = -1;
							row = i;  // if another title is found, clear case
						}
						switch(strCol)
						{
							case "ID":
								iPos[(int)CSV_INFO.ID] = j;
								hsTable["ID"] = i;
								break;
							case "IP ADDRESS":
								iPos[(int)CSV_INFO.IPADDR] = j;
								hsTable["IP Address"]  = i;
								break;
							case "PORT NO.":
								iPos[(int)CSV_INFO.PORTNO] = j;
								hsTable["Port No."]  = i;
								break;
						}
						continue;
					}
					// Get List Row Name
					if (row == i)	// only_check equal
					{
						// if last Column is found, this case is cleared 
						if (strCol != "" || j != record[i].Cols.Length - 1)
						{
							// On the current header row, any other cell clears the positions
							// unless it is an empty last cell. E.g. "ID,IP Address,Port No." keeps
							// positions 0, 1 and 2, while "ID,IP Address,Port No.,x" clears them.
							// row starts at 0, so the first line is checked this way too.
							iPos[(int)CSV_INFO.ID] = -1;
							iPos[(int)CSV_INFO.IPADDR] = -1;
							iPos[(int)CSV_INFO.PORTNO] = -1;
							break;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Create Model List from CSV file
		/// </summary>
		/// <param name="hsTable">Mapping information</param>
		/// <param name="record">csv from read information</param>
		/// <returns>true if success. false if failure.</returns>
		private bool SetfromCsv(Hashtable hsTable, EditDriver.CsvRecord[] record)
		{
			// 取得したCSVからﾘｽﾄを更新
			try
			{
				// All three titles must be present and must lie in the first three columns, since
				// iPos values of 3 or more are rejected.
				for (int i = 0; i < (int)CSV_INFO.PORTNO + 1; i++)
				{
					if (iPos[i] == -1 || iPos[i] >= (int)CSV_INFO.PORTNO + 1)
						return false;
				}

				int csvIdx = Convert.ToInt32(hsTable["ID"]);
				// There is no list
				if (record.Length-csvIdx-1 == 0)
					return false;
				// Rows are gathered into dataGridRst first. The grid is changed only after every
				// row and the ID check pass, so a rejected file leaves the grid as it was.
				string[,] dataGridRst = new String[record.Length-csvIdx-1, 3];	// Get CSV from Datagrid 
				// CSV ﾃﾞｰﾀ設定値を更新
				for (int i = 1; i < record.Length-csvIdx; i++)
				{
					ListItem item;
					// Any unparsable ID or port, short row or out-of-range value makes the whole
					// import fail.
					item.uiID = uint.Parse(record[csvIdx+i].Cols[iPos[(int)CSV_INFO.ID]]);
					item.sIPAddress = record[csvIdx+i].Cols[iPos[(int)CSV_INFO.IPADDR]];
					item.uiPortNo = uint.Parse(record[csvIdx+i].Cols[iPos[(int)CSV_INFO.PORTNO]]);
					
					// Check Validation
					if (!CheckValidateSetting(item))
						return false;
					dataGridRst[i-1, 0] = record[csvIdx+i].Cols[iPos[(int)CSV_INFO.ID]];
					
					string strNewFmt = null;
					if(!CheckValueRange(1, item.sIPAddress, ref strNewFmt))
						return false;
					// The address is stored in the same zero-padded form that the grid's own
					// validation produces.
					dataGridRst[i-1, 1] = strNewFmt;
					dataGridRst[i-1, 2] = record[csvIdx+i].Cols[iPos[(int)CSV_INFO.PORTNO]];
				}

				// ID check – Same ID is not found
				if (SameIDExisted(dataGridRst) == true)
					return false;

				// Import time, let list ON (even if disable)
				cbListReg.Checked = true;

				// The table is fetched only after the checkbox is set. A change to Checked runs
				// cbListReg_CheckedChanged, which binds a new list-layout table.
				DataTable table = (DataTable)dataGridDesSet.DataSource;
				table.Clear();
				for (int i = 0; i < (record.Length - csvIdx -1); i++)
				{
					DataRow col = table.NewRow();
					table.Rows.Add(col);

					dataGridDesSet[i, 0] = dataGridRst[i, 0];
					dataGridDesSet[i, 1] = dataGridRst[i, 1];
					dataGridDesSet[i, 2] = dataGridRst[i, 2];
					col.EndEdit();
				}
				dataGridDesSet.DataSource = table;
			}
			catch
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// ID重複チェック
		/// </summary>
		/// <param name="strDataGrid">csv結果</param>
		/// <returns>重複していればtrue</returns>
		private bool SameIDExisted(string[,] strDataGrid)
		{
			uint itemID = 0;
			uint compareID = 0;
			// Length counts every cell of the n-by-3 array, so Length/3 is the row count. IDs are
			// compared numerically, so "1" and "01" clash.
			for (int i = 0; i < strDataGrid.Length/3; i++)
			{
				itemID = uint.Parse(strDataGrid[i, 0]);
				// Check Same ID
				for (int j = i+1; j < strDataGrid.Length/3; j++)
				{
					compareID = uint.Parse(strDataGrid[j, 0]);
					if (itemID == compareID)
						return true; // Has same ID
				}
			}
			return false;
		}
		#endregion

		#region listitemをﾘｽﾄからexport
		private SaveFileDialog ExportFileDialog;
		/// <summary>
		/// Exportファイル保存先をクリックしたとき
		/// </summary>
		/// <param name="sender">呼び出し先ｵﾌﾞｼﾞｪｸﾄ</param>
		/// <param name="e">LinkLabelLinkClickedEventArgs</param>
		private void linkExport_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// デフォルト ﾃﾞｨﾚｸﾄﾘ
				string strDefaultDir = System.Windows.Forms.Application.StartupPath;
				// The save dialog opens in the application's startup folder.
				ExportFileDialog.InitialDirectory = strDefaultDir;

				// データグリッドに値が設定されていない場合（errorﾒｯｾｰｼﾞ）
				if (cbListReg.Checked)
				{
					// Export is only offered in the list layout. An empty list or duplicate IDs
					// stop it before the save dialog opens.
					int len = GetRowCount();
					if (len == 0)
					{
						System.Windows.Forms.MessageBox.Show(
							rm.GetString("ExportError"),
							rm.GetString("ExportTitle"),
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
						return;
					}
					int sameID = SameIDExisted(len);
					if (sameID != -1)
					{
						string strMsg_1 = rm.GetString("ID_IDENTIFY");
						strMsg_1 = string.Format(strMsg_1, sameID);
						MessageBox.Show(this, strMsg_1, rm.GetString("WARN"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
				}
				else
					return;
					// データグリッドに値がある場合、リストからファイルに保存する
				if (ExportFileDialog.ShowDialog() == DialogResult.OK)
				{
					EditDriver.CsvRecord[] record = null;

					GetExportFileInfo(ref record);
					if (record == null)
					{
						System.Windows.Forms.MessageBox.Show(
							rm.GetString("ExportError"),
							rm.GetString("ExportTitle"),
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
						return;
					}
					// WriteCsv shows its own error message, so its result is not checked here.
					WriteCsv(ExportFileDialog.FileName, record);
				}
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show(
					rm.GetString("ExportError"),
					rm.GetString("ExportTitle"),
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Return csv from datagrid
		/// </summary>
		/// <param name="record">csv information</param>
		private void GetExportFileInfo(ref EditDriver.CsvRecord[] record)
		{
			// for title row
			int iRecordLen = GetRowCount() + 1;

			// 保存するシートポインタの作成
			record = new EditDriver.CsvRecord[iRecordLen];
			// タイトル行
			string strCol = string.Format("{0}{1}{2}", "id", ",", "IP Address" + "," + "Port No.");

			// The header "id,IP Address,Port No." matches the titles GetCsvRowTitleIndex looks
			// for, since that method compares in upper case, so an exported file can be imported
			// again.
			record[0] = new EditDriver.CsvRecord(strCol);
			// Data records start at index 1, after the header, and the array has one slot for each
			// grid row plus one for the header.
			GetExportListRstInfo(1, ref record);

		}

		/// <summary>
		/// 保存するシートポインタの作成
		/// </summary>
		/// <param name="iStartIndex">Exportの始まり行</param>
		/// <param name="record">書き込みファイル行</param>
		private void GetExportListRstInfo(int iStartIndex, ref EditDriver.CsvRecord[] record)
		{
			// 値のindex
			int nCount = 0;

			//　Get the dataGrid list (GUI Screen)
			if(cbListReg.Checked)
				for (int i = 0; i < GetRowCount(); i++)
				{
					// Each row is written as its ID, address and port text joined by commas,
					// exactly as the grid shows them.
					string strCol = string.Format("{0}{1}{2}{3}{4}",dataGridDesSet[i, 0], ",", dataGridDesSet[i, 1], ",", dataGridDesSet[i, 2]);
					record[iStartIndex + nCount++] = new EditDriver.CsvRecord(strCol);
				}
		}

		/// <summary>
		/// csvﾌｧｲﾙで保存する
		/// </summary>
		/// <param name="strFileName">ﾌｧｲﾙ名</param>
		/// <param name="record"> 文字列配列(EditDriver.CsvRecord[])</param>
		/// <returns>成功でtrue、失敗でfalse</returns>
		private bool WriteCsv(string strFileName, EditDriver.CsvRecord[] record)
		{
			if (record == null)
				return false;
			System.IO.StreamWriter sw = null;
			try
			{
				// The file is overwritten rather than appended, and it is written as Shift-JIS,
				// the encoding ReadCsv reads. Each record's columns are joined with commas.
				sw = new System.IO.StreamWriter(strFileName, false, System.Text.Encoding.GetEncoding(932)); 
				for (int i = 0; i < record.Length; i++)
				{
					string[] strSrc = record[i].Cols;
					string strDest = null;
					for (int j = 0; j < strSrc.Length; j++)
					{
						if (j != 0)
							strDest += ",";
						strDest += strSrc[j];
					}
					sw.WriteLine(strDest);
				}
				sw.Close();
				return true;
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(
					e.Message,
					rm.GetString("ExportTitle"),
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				
				try{if(sw != null) sw.Close();}catch{}
				return false;
			}
		}
		#endregion

		private System.Windows.Forms.ComboBox cbSeries;
		private System.Windows.Forms.Label lbSeries;
		private System.Windows.Forms.CheckBox cbListReg;
		private System.Windows.Forms.LinkLabel linkExport;
		private System.Windows.Forms.LinkLabel linkImport;
		private System.Windows.Forms.Button bnDefault;
		private System.Windows.Forms.Panel panel1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.DataGrid dataGridDesSet;
		private System.Windows.Forms.Label lbWarning;
		// 右クリック制御
		private System.Windows.Forms.ContextMenu contextMenu_RightClick;
		/// <summary>
		/// Its Click runs Delete_Click. The menu is attached in the list layout, and
		/// dataGridDesSet_MouseDown re-attaches it on right clicks over selected rows.
		/// </summary>
		private System.Windows.Forms.MenuItem Delete;
		private System.Windows.Forms.Label lbListReg;

		/// <summary>
		/// Bit 0x40 of the model value marks read-modify-write mode; DoDataExchange adds it on save
		/// and masks it off on load.
		/// </summary>
		public const int KEY_KETH_PLC_MODEL_RMW_MODE_MASK = 0x0040;
		/// <summary>
		/// The low six bits of the model value hold the series combo index.
		/// </summary>
		public const int KEY_KETH_PLC_MODEL_SERIES_MASK = 0x003f;
		/// <summary>
		/// 64 entries fill exactly four groups of 16, stored under keys C0 to C3.
		/// </summary>
		public const int KEY_KETH_LIST_ITEM_COUNT_MAX = 64;		// ﾘｽﾄﾚｼﾞｽﾀに登録できるUnitの最大数
		//--16進文字列操作-----------------------
		private int[] iPos = new int[3] { -1, -1, -1 };					// CSVの列位置「ID、IP、Port」
		//---------------------------------------
		private ArrayList m_uiID = new ArrayList();
		/// <summary>
		/// Holds the rows copied by Ctrl+C as ListItem values until Ctrl+V pastes them; it lives
		/// only in this control.
		/// </summary>
		private ArrayList m_clipboard = new ArrayList();

        private System.Windows.Forms.GroupBox grRMWMode;
		private System.Windows.Forms.Label lbRMWWarning;
		private System.Windows.Forms.RadioButton rdRMWON;
		private System.Windows.Forms.RadioButton rdRMWOFF;
		private System.Windows.Forms.Label lbRMWMode;
	}
	#endregion
}
