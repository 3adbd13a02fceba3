/*
 * Windows Forms page that edits a PLC node's network connection settings for the KEY_KETH driver.
 * It covers the PLC series and RMW mode, an optional tag file chosen through
 * KEY_KETH_SelectTagControl, and either one IP address and port or, with the list register box
 * checked, a table of up to 64 ID/IP/port rows. DoDataExchange moves values both ways between the
 * controls and the m_api store, and its load pass builds the grid and initial model that the save
 * pass reads. In list mode the rows are packed as hex into the keys C0 to C3, sixteen rows each.
 * The grid can be edited by mouse, keyboard shortcuts, a context menu and CSV import and export.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;
using System.Text.RegularExpressions;

using EditDriver;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.Drivers.KEY_KETH.TagData;

namespace	BradeVel.Drivers.KEY_KETH
{
	/// <summary>
	/// MachineLANControlHGP の概略の説明です。
	/// </summary>
	public class MachineLANControlHGP_TAG : DriverControl
	{
		/// <summary>
		/// Series codes, used both as cbSeries indexes and as the low six bits of a model value;
		/// cbSeries_SelectedIndexChanged enables tag selection only for KV3000_5000 and KVX300_500.
		/// </summary>
		public enum DRV_KEY_KETH_PLC_SERIES_TYPE : int
		{
			PLC_KEY_KV700_1000 = 0x00,
			PLC_KEY_KV3000_5000 = 0x01,
			PLC_KEY_KVNano = 0x02,
			PLC_KEY_KVX300_500 = 0x03,
			PLC_UNKNOWN = 0x04
		}
		/// <summary>
		/// Bit 6 of a model value marks RMW mode on; the standard save path and GetNewTagModel add
		/// it when rdRMWON is checked.
		/// </summary>
		public const int KEY_KETH_PLC_MODEL_RMW_MODE_MASK = 64;
		/// <summary>
		/// The low six bits of a model value hold the series index, so model 705 (0x2C1) masks to
		/// series 1.
		/// </summary>
		public const int KEY_KETH_PLC_MODEL_SERIES_MASK = 63;
		public const int KEY_KETH_MODEL_TAG_SUPPORT_MASK = 128;		// MSB ビットがオンしていたらTAG対応バージョン
		public const int KEY_KETH_TAG_FILE_COUNT_MAX = 32;			// TAG種類数は初期種類が0、無使用状態が32
		public const int KEY_KETH_LIST_ITEM_COUNT_MAX = 64;			// リストレジスタに登録できるUnitの最大数

		private System.Windows.Forms.ComboBox cbSeries;
		private System.Windows.Forms.Label lbSeries;
		private System.Windows.Forms.CheckBox cbListReg;
		private System.Windows.Forms.LinkLabel linkExport;
		private System.Windows.Forms.LinkLabel linkImport;
		private System.Windows.Forms.Button bnDefault;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.DataGrid dataGridDesSet;
		/// <summary>
		/// Set once a mode's grid has been filled from m_api, so later switches of cbListReg refill
		/// from m_ListView or m_Item instead; a load pass of DoDataExchange clears both flags.
		/// </summary>
		private bool				bFirstLoad_Enable = false;
		private bool				bFirstLoad_Diable = false;
		/// <summary>
		/// True while the last grid column is narrowed by the vertical scroll bar width, so
		/// dataGridDesSet_Paint shrinks and restores it once per change.
		/// </summary>
		private bool				bVScroll = false;
		/// <summary>
		/// Rows of list mode as ListItem values, kept while the grid shows the standard layout.
		/// </summary>
		private	ArrayList			m_ListView = new ArrayList();
		/// <summary>
		/// IDs copied from m_ListView by InitID for the summary text.
		/// </summary>
		private	ArrayList			m_uiID = new ArrayList();
		/// <summary>
		/// The single address and port of standard mode; its port stays 0 until it is first filled.
		/// </summary>
		private ListItem			m_Item;
		private ResourceManager 	rm;		
		/// <summary>
		/// Rows copied with Ctrl+C and inserted with Ctrl+V; an internal list, not the system
		/// clipboard.
		/// </summary>
		private	ArrayList			m_clipboard = new ArrayList();
		/// <summary>
		/// Grid column names read from resources; DataGrid_ColumnChanging tells the columns apart
		/// by these, so they must be set before a grid layout is built.
		/// </summary>
		private	string				colID = null;
		private	string				colIPAddress = null;
		private	string				colPortNo = null;
		private System.Windows.Forms.OpenFileDialog ImportFileDialog;
		private System.Windows.Forms.Label lbWarning;
		private System.Windows.Forms.ContextMenu contextMenu_RightClick;
		private System.Windows.Forms.MenuItem Delete;
		private System.Windows.Forms.Label lbListReg;
		private System.Windows.Forms.Label label1;
		private KEY_KETH_SelectTagControl KEY_KETH_SelectTagControl;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox grRMWMode;
		private System.Windows.Forms.Label lbRMWWarning;
		private System.Windows.Forms.RadioButton rdRMWON;
		private System.Windows.Forms.RadioButton rdRMWOFF;
		private System.Windows.Forms.Label lbRMWMode;

		/// <summary>
		/// CSV項目の順序
		/// </summary>
		private enum CSV_INFO
		{
			ID = 0,
			IPADDR = 1,
			PORTNO = 2,
		}
		private System.Windows.Forms.SaveFileDialog ExportFileDialog;
		/// <summary>
		/// Column indexes of ID, IP address and port in an imported CSV, in CSV_INFO order; -1
		/// means that header was not found.
		/// </summary>
		private int[]		iPos = new int[]{-1,-1,-1};
		private uint		_MyPlcCode;
		/// <summary>
		/// _InitModel keeps the model read at load; _CurrentModel is the model the page shows.
		/// </summary>
		protected ushort	_InitModel;
		protected ushort	_CurrentModel;
		private IDriverProperty	_DrvProp;
		/// <summary>
		/// Registers the summary titles for the model and RMW keys and pins bnDefault to the
		/// bottom-right corner. It also keeps the driver property and PLC code that DDX_SelectedTag
		/// passes to the tag selector.
		/// </summary>
		public MachineLANControlHGP_TAG( IDriverProperty	DrvProp, uint MyPlcCode )
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			Group = "guimachinelan";
			m_TitleTbl[ string.Format("[node],{0}","model") ] = this.lbSeries.Text;
			m_TitleTbl[ string.Format("[node],{0}","rmwmode") ] = this.lbRMWMode.Text;

			// Bottom-right placement, e.g. a 400×300 control and a 75×23 button give the location
			// (325, 277).
			Point	BnPoint = new Point( Size.Width - bnDefault.Size.Width, Size.Height - bnDefault.Size.Height );
			bnDefault.Location = BnPoint;

			// TAGの選択
			KEY_KETH_SelectTagControl.NewClicked += new EventHandler( NewClicked );

			_DrvProp = DrvProp;
			_MyPlcCode = MyPlcCode;
			// Column titles and messages come from the "<namespace>.String" resource set in this
			// assembly.
			rm = new ResourceManager(this.GetType().Namespace + ".String", Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MachineLANControlHGP_TAG));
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
			this.KEY_KETH_SelectTagControl = new KEY_KETH_SelectTagControl();
			this.label2 = new System.Windows.Forms.Label();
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
			this.cbSeries.SelectedIndexChanged += new System.EventHandler(this.cbSeries_SelectedIndexChanged);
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
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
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
			// MachineLANControlHGP_TAG
			// 
			this.Controls.Add(this.grRMWMode);
			this.Controls.Add(this.bnDefault);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.KEY_KETH_SelectTagControl);
			this.Controls.Add(this.lbListReg);
			this.Controls.Add(this.lbWarning);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.linkExport);
			this.Controls.Add(this.linkImport);
			this.Controls.Add(this.cbListReg);
			this.Controls.Add(this.cbSeries);
			this.Controls.Add(this.lbSeries);
			this.Name = "MachineLANControlHGP_TAG";
			resources.ApplyResources(this, "$this");
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridDesSet)).EndInit();
			this.grRMWMode.ResumeLayout(false);
			this.grRMWMode.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		#region Read-Write functions to Dialog

		/// <summary>
		/// Moves the tag choice and the packed model value between the tag selector and the
		/// "[node],model" key. On save it returns 65535 when the user is told the tag's series
		/// differs from cbSeries; otherwise it writes the model and returns 0. On load it parses
		/// the stored model, hands it to the selector and sets cbSeries from its series bits.
		/// </summary>
		private uint DDX_SelectedTag( bool bSave )
		{
			if ( bSave ){
				if ( KEY_KETH_SelectTagControl.UseTag ){
					if ( KEY_KETH_SelectTagControl.UseTagData ){

						// 選択されたモデルを取得します。
						ushort	SelectedModel = KEY_KETH_SelectTagControl.GetSelectedTagModel();

						// シリーズが違うか？
						if ( (ushort)this.cbSeries.SelectedIndex != ( SelectedModel & KEY_KETH_PLC_MODEL_SERIES_MASK ) ){
							// 選択したタグのプロパティに記されているシリーズが違います。
							// それでもタグを変更しますか？
							string msg = KEY_KETH_TAG_Def.GetString("MSG_DIFFERENT_TAG_FILE");
							// Returning 65535 here makes DoDataExchange stop before the list
							// setting and the grid are saved.
							if ( MessageBox.Show(FindForm(), msg, KEY_KETH_TAG_Def.GetString("MSG_CHOOSE_TAG_FILE"), MessageBoxButtons.OK, MessageBoxIcon.Question) == DialogResult.OK){
								// No Response than OK
								return	65535;
							}
						}
	
						// 使用しなかったタグは、すべて削除します。
						bool RemoveTag = KEY_KETH_SelectTagControl.RemoveUnuseTagData();

						//	TAG変更状態取得
						int changestatus = KEY_KETH_SelectTagControl.GetChangeStatus();

						// 使用するタグは、ごみが残っているかも知れないので必ず取得します。
						if ( _InitModel == SelectedModel && changestatus != 0 ){
							// 今回のタマグの取得モデルと、初期値が一緒で、中身に変化が無いときは、ファイルID などが変化している場合があるので、
							// 再度、正しい番号で書き込みます。
							m_api[ string.Format("[node],{0}","model") ] = changestatus;

						} else if ( KEY_KETH_SelectTagControl.UseTagData ){
							// The model is stored as a four-digit decimal string, e.g. 705 becomes
							// "0705".
							m_api[ string.Format("[node],{0}","model") ] = string.Format("{0:0000}", SelectedModel);
						}

						// タグ削除時は、削除したタグと同じモデルの接続機器情報は削除する
						if (RemoveTag){
							// 使用する機番情報を取得します。
							AddressInformation[]	usingAdrs =  KEY_KETH_SelectTagControl.UsingTagInfo.GetAddressList();

							// Each address of the node gets the selected model. Its name is
							// rewritten for two patterns: a name ending in ')', and a name where
							// ')' is followed by '.' and a tail without ')' or ']'.
							foreach ( AddressInformation ii in usingAdrs ){
								// モデルを更新します。
								ii.Model = SelectedModel;

								// [203.0.113.10](S1/100) → [203.0.113.10][S1/100]への変換
								if ( ii.Name[ ii.Name.Length - 1 ] == ')' ) {
									// Searches back from the end for the last '('; "PLC1(S1/100)"
									// finds it at index 4 and becomes "PLC1[S1/100]".
									int		iPos = 0;
									for ( int j = ii.Name.Length - 1; j > 0; j-- ){
										if ( ii.Name[ j ] == '(' ) {
											iPos = j;
											break;
										}
									}
									char[] chr = ii.Name.ToCharArray();
									chr[ ii.Name.Length - 1 ] = ']';
									chr[ iPos ] = '[';
									ii.Name = new string( chr );
								}
								// Trace for "X(A).B": scanning from the end finds ')' at 3 and '('
								// at 1, giving "X[A].B".
								if ( System.Text.RegularExpressions.Regex.IsMatch( ii.Name, @"^.*\)\.[^)\]]*$" ) ) {
									int iPos = 0;
									int jPos = 0;
									for ( int j = ii.Name.Length - 1; j > 0; j-- ) {
										if ( ii.Name[ j ] == ')' ) {
											iPos = j;
										} else if ( ii.Name[ j ] == '(' ) {
											jPos = j;
											break;
										}
									}
									char[] chr = ii.Name.ToCharArray();
									chr[ iPos ] = ']';
									chr[ jPos ] = '[';
									ii.Name = new string( chr );
								}
							}
						
							// 使用する機番情報を更新します。
							KEY_KETH_SelectTagControl.UsingTagInfo.SetAddressInfo( usingAdrs );
						}

						// ファイルに保存します。
						KEY_KETH_SelectTagControl.SaveTagFile();
					}
				}else{
					//	標準設定（Tagを使用しない）が選択された。
					//	このモジュールで持っている標準タグ設定（特殊拡張データ）を削除します。
					//	標準設定の時は保存TAGファイルを使用しない
					KEY_KETH_SelectTagControl.RemoveUnuseTagData();

					//	現在無効となったタグを削除。
					KEY_KETH_SelectTagControl.SaveTagFile();

					// Standard mode writes the series index, plus 64 when RMW is on, e.g. index 1
					// with RMW gives "0065".
					ushort SelectedModel = (ushort)cbSeries.SelectedIndex;

					//	RMW設定取得
					if ( rdRMWON.Checked ){
						SelectedModel += KEY_KETH_PLC_MODEL_RMW_MODE_MASK;
					}

					m_api[ string.Format("[node],{0}","model") ] = string.Format("{0:0000}", SelectedModel );
				}
			}else{
				// 初期値を取得
				ushort	SelectedModel = 0;
				try{
					// ダンプ情報から指定モデルを取得
					SelectedModel = ushort.Parse((string)(m_api[ string.Format("[node],{0}","model") ]));
				}catch {
					// A missing or non-numeric model falls back to 0, and the key is then left as
					// it was at 448.
					SelectedModel = 0;
				}

				// 初期値確保
				_InitModel = SelectedModel;
				_CurrentModel = SelectedModel;

				KEY_KETH_SelectTagControl.InitModel = _InitModel;
				KEY_KETH_SelectTagControl.NewModel = _CurrentModel;
				KEY_KETH_SelectTagControl.Initialize( _MyPlcCode, KEY_KETH_TAG_FILE_COUNT_MAX, _DrvProp );

				if ( SelectedModel != 0 ){
					m_api[ string.Format("[node],{0}","model") ] = SelectedModel;
				}
			}

			if ( bSave ){
				// The model computed above is kept and put back after DDX_Combo, so whatever the
				// combo exchange leaves in the key does not replace the packed model.
				object	dataholder;
				dataholder = m_api[ string.Format("[node],{0}","model") ];

				DDX_Combo(bSave, "cbSeries", string.Format("[node],{0}","model"), new string[] { "0000","0001","0002","0003" } );

				m_api[string.Format("[node],{0}","model")] = dataholder;

			}else{
				// Load shows only the series bits and offers DDX_Combo the series alone, then
				// restores the full model; e.g. 705 shows index 1 and the key ends as 705.
				cbSeries.SelectedIndex = _CurrentModel & KEY_KETH_PLC_MODEL_SERIES_MASK;
				m_api[ string.Format("[node],{0}","model") ] = (_CurrentModel & KEY_KETH_PLC_MODEL_SERIES_MASK);
				DDX_Combo(bSave, "cbSeries", string.Format("[node],{0}","model"), new String[] { "0","1","2","3" } );

				m_api[ string.Format("[node],{0}","model") ] = _CurrentModel;
			}

			// サマリーの更新
			if ( m_IsSummary && KEY_KETH_SelectTagControl.Visible ){
				// Summary entries for the tag title and selected tag are added only while the
				// selector is visible.
				AddSummary( KEY_KETH_SelectTagControl.TagDataTitleName,
					KEY_KETH_SelectTagControl.SelectTagName );
			}
			return 0;
		}



		#endregion	// Read-Write functions to Dialog

		#region Exc-Dlg Function, OverRidable
		/// <summary>
		/// ダイアログに書いてある情報を書いてある情報を、
		/// Data-Base(m_api) に反映するか、またはその逆を行なう。
		/// </summary>
		/// <param name="bSave">false=Data-Base(m_api)が入力元</param>
		/// <returns>0=正常終了; -1以外も=警告ダイアログ継続; -1=エラー，処理中断</returns>
		public override uint DoDataExchange(bool bSave)
		{
			// シリーズの読み込み
			// モデル取得（シリーズ情報の取得）
			UpdatePlcModel( bSave );

			// データグリッドのタイトルヘッダ設定
			IinitDataGridTitleHeader();

			// RMW設定を読み込みます。
			if ( !m_IsSummary ) {
				// Outside summary mode RMW is exchanged first, since DDX_SelectedTag's standard
				// path reads rdRMWON; in summary mode it runs after the grid so its summary text
				// comes last.
				DDX_RMWMode( bSave );
			}

			// 選択Tag情報を読み込む
			if ( DDX_SelectedTag( bSave ) != 0 ) {
				// A nonzero result means the tag check stopped the save, and nothing else is
				// exchanged.
				return	65535;
			}

			// リストタグ選択
			DDX_Check(bSave,cbListReg, string.Format("[node],{0}","ListReg"));

			// The grid layout is rebuilt only on load; on save the checkbox and CSV links are just
			// brought in line with the stored value.
			if(m_api[string.Format("[node],{0}","ListReg")].ToString() == "1")
			{
				if(!bSave)
				{
					InitEnabledDataGrid();
				}
				cbListReg.Checked = true;
				linkExport.Enabled = true;
				linkImport.Enabled = true;
			}
			else
			{
				if(!bSave)
				{
					InitDisabledDataGrid();
				}
				cbListReg.Checked = false;
				linkExport.Enabled = false;
				linkImport.Enabled = false;
			}

			if(!bSave)
			{
				// Clearing these makes SetDataGrid reread both layouts from m_api rather than
				// reuse rows kept from an earlier pass.
				bFirstLoad_Enable = false;
				bFirstLoad_Diable = false;
			}
			bool	bError;
			bError = SetDataGrid(bSave);
			if(  !m_IsSummary && bSave && !bError )
			{
				// A failed grid save returns uint.MaxValue. Failures are no rows, more than 64
				// rows, a duplicate ID or an exception; the grid method has already shown its
				// message where it has one.
				return uint.MaxValue;
			}
			// サマリー時はここでRMW設定を読み込む
			if( m_IsSummary )
			{
				DDX_RMWMode( bSave );
			}

			return 0;
		}


		#endregion
		/// <summary>
		/// On save it writes the XMLFile's configuration flag and maximum tag capacity into the
		/// node as strings. On load it passes that capacity to TagManager only when the flag is 1.
		/// </summary>
		private void UpdatePlcModel( bool IsSave ){
			XMLFile plcInfo = new XMLFile();
			if ( IsSave ) {
				m_api[ string.Format("[node],{0}","tagcnfigavailable") ] = string.Format("{0}", plcInfo.CapConfigAvailable);
				m_api[ string.Format("[node],{0}","tagcapacitymaximum") ] = string.Format("{0}", plcInfo.MaxTagCapacity);
				return;
			}
			// TAG設定可能な機種かどうか？
			if ( plcInfo.CapConfigAvailable == 1 ){
				// プリセットされるタグ情報の最大容量（一度に編集できるタグ情報の最大容量）
				TagManager.SetMaxTagDataSize( plcInfo.MaxTagCapacity );
			}
		}

		/// <summary>
		/// Exchanges rmwmode as "0" for rdRMWOFF and "1" for rdRMWON. After a load the pair runs
		/// once more in the save direction, so the key is written back from the radio state just
		/// set.
		/// </summary>
		private void DDX_RMWMode( bool bSave )
		{
			DDX_Radio( bSave, this.rdRMWOFF, string.Format("[node],{0}","rmwmode" ), "0" );
			DDX_Radio( bSave, this.rdRMWON, string.Format("[node],{0}","rmwmode" ), "1" );

			if ( !bSave ){
				DDX_Radio( true, this.rdRMWOFF, string.Format("[node],{0}","rmwmode" ), "0" );
				DDX_Radio( true, this.rdRMWON, string.Format("[node],{0}","rmwmode" ), "1" );
			}
		}

		/// <summary>
		/// Must run before either grid layout is built, because the column names come from these
		/// strings.
		/// </summary>
		private void IinitDataGridTitleHeader() 
		{
			colID = this.rm.GetString("ID");
			colIPAddress = this.rm.GetString("IPAddr");
			colPortNo = this.rm.GetString("PortNo");			
		}

		private void InitEnabledDataGrid()
		{
			DataGridTextBoxColumn[] cols = null;
			cols = new DataGridTextBoxColumn[]
				{
					new DataGridTextBoxColumn(),
					new DataGridTextBoxColumn(),
					new DataGridTextBoxColumn()
				};

			DataColumn[] Column = null;
			string[] colDefault = null;

			Column = new DataColumn[]
				{
					new DataColumn(this.colID,typeof(string)),
					new DataColumn(this.colIPAddress,typeof(string)),
					new DataColumn(this.colPortNo,typeof(string))
				};
			colDefault = new string[]
				{
					"0000",
					"000.000.000.000",
					"8501"
				};
				
			for(int i = 0;i < colDefault.Length;i++)
			{
				Column[i].DefaultValue = colDefault[i];
			}

			// データテーブルに関連づける
			for(int i = 0;i < cols.Length;i++)
			{
				// MappingName equals the DataColumn name so the column style binds to the table
				// column.
				cols[i].MappingName = cols[i].HeaderText = Column[i].ColumnName;
			}

			DataTable Table = new DataTable();
			Table.Columns.AddRange(Column);

			// グリッドで一番左の列の幅を自動で決めるための処理
			System.Drawing.Graphics		drawingGraphic = CreateGraphics();
			System.Drawing.Font			MessageageFont = new System.Drawing.Font( this.Font.Name, this.Font.Size );
			for(int i = 0;i < cols.Length;i++){
				System.Drawing.SizeF	Size = drawingGraphic.MeasureString( cols[i].HeaderText, MessageageFont );
			}
			MessageageFont.Dispose();
			drawingGraphic.Dispose();

			// 回避策：横スクロールバーがデータグリッド表示直後に出現しないように予め設定
			cols[0].Width = 47;
			// The initial widths 47 + 125 + 85 sum to 257, the MaxWidth the width-change handlers
			// keep the columns at.
			cols[1].Width = 125;
			cols[2].Width = 85;

			// 回避策：現在の幅をグリッドの列幅に格納するための処置
			cols[0].WidthChanged += new EventHandler(DataGrid_IDWidthChanged);
			// Only the ID and IP columns get handlers; a change in either resizes the port column.
			cols[1].WidthChanged += new EventHandler(DataGrid_IPAddrWidthChanged);

			// DataTableStyle を作成
			DataGridTableStyle Style = new DataGridTableStyle();
			Style.GridColumnStyles.Clear();

			// ソートを不可にする
			Style.AllowSorting = false;
			// グリッド列に表示列を追加
			Style.GridColumnStyles.AddRange(cols);
			// Add the Styles to the Grid
			dataGridDesSet.TableStyles.Clear();
			dataGridDesSet.TableStyles.Add(Style);
			// Bind the DataGrid to the DataTable
			dataGridDesSet.DataSource = Table;
			// AllowNew の変更
			DataView MyView = (DataView)((CurrencyManager)dataGridDesSet.BindingContext[dataGridDesSet.DataSource, dataGridDesSet.DataMember]).List;

			// 編集時、新入力列欄を表示
			MyView.AllowNew = true;
			MyView.AllowDelete = true; 

			// 右クリックメニューの項目
			Delete.Text = rm.GetString("DEL");

			dataGridDesSet.ContextMenu = this.contextMenu_RightClick;
	
			// データグリッドに入力する文字の長さを制限
			Table.ColumnChanging += new DataColumnChangeEventHandler(DataGrid_ColumnChanging);
		}

		/// <summary>
		/// Builds standard mode's layout: IP address, port, and a blank read-only column named " "
		/// that DataGrid_ColumnChanging does not check. It allows no row adding, deleting or
		/// context menu, so the grid holds only the single row UpdateListView puts in.
		/// </summary>
		private void InitDisabledDataGrid()
		{	
			DataGridTextBoxColumn[] cols = null;
			// DataGridの列要素の配列
			cols = new DataGridTextBoxColumn[]
				{
					new DataGridTextBoxColumn(),
					new DataGridTextBoxColumn(),
					new DataGridTextBoxColumn()
				};

			// DataGridで使用する列挙の配列
			DataColumn[] Column = null;
			// リストタグ無効の時の、各列挙のデフォルト値         
			string[] colDefault = null;

			Column = new DataColumn[]
				{
					new DataColumn(this.colIPAddress,typeof(string)),
					new DataColumn(this.colPortNo,typeof(string)),
					new DataColumn(" ",typeof(string))
				};
			colDefault = new string[]{
										 "000.000.000.000",
										 "8501",
										 ""
									 };

			for(int i = 0;i < colDefault.Length;i++)
			{
				Column[i].DefaultValue = colDefault[i];
			}

			for(int i = 0;i < cols.Length;i++)
			{
				cols[i].MappingName = cols[i].HeaderText = Column[i].ColumnName;
				if(i == 2)
				{
					cols[i].ReadOnly = true;
				}
			}

			DataTable Table = new DataTable();
			Table.Columns.AddRange(Column);

			// グリッドで一番左の列の幅を自動で決めるための処理
			System.Drawing.Graphics		drawingGraphic = CreateGraphics();
			System.Drawing.Font			MessageageFont = new System.Drawing.Font( this.Font.Name, this.Font.Size );
			for(int i = 0;i < cols.Length;i++){
				System.Drawing.SizeF	Size = drawingGraphic.MeasureString( cols[i].HeaderText, MessageageFont );
			}
			MessageageFont.Dispose();
			drawingGraphic.Dispose();

			// 回避策：横スクロールバーがデータグリッド表示直後に出現しないように予め設定
			cols[0].Width = 125;
			// Same 257 total as list mode, with the 47-wide column now last.
			cols[1].Width = 85;
			cols[2].Width = 47;

			// 回避策：現在の幅をグリッドの列幅に格納するための処置
			cols[0].WidthChanged += new EventHandler(DataGrid_IPAddrWidthChanged);
			// Here the IP column is index 0 and the port is index 1. That is why
			// DataGrid_IPAddrWidthChanged picks its index from cbListReg, and why the port handler
			// is hooked only in this layout.
			cols[1].WidthChanged += new EventHandler(DataGrid_PortNoWidthChanged);

			// DataTableStyle を作成
			DataGridTableStyle	Style = new DataGridTableStyle();
			Style.GridColumnStyles.Clear();
			// ソートを不可にする
			Style.AllowSorting = false;
			// グリッド列に表示列を追加
			Style.GridColumnStyles.AddRange(cols);
			// Add the Styles to the Grid
			dataGridDesSet.TableStyles.Clear();
			dataGridDesSet.TableStyles.Add(Style);
			// Bind the DataGrid to the DataTable
			dataGridDesSet.DataSource = Table;

			//AllowNew の変更
			DataView MyView = (DataView)((CurrencyManager)dataGridDesSet.BindingContext[dataGridDesSet.DataSource, dataGridDesSet.DataMember]).List; 

			MyView.AllowNew = false;
			MyView.AllowDelete = false;
			dataGridDesSet.ContextMenu = null;
	
			// データグリッドに入力する文字の長さを制限
			Table.ColumnChanging += new DataColumnChangeEventHandler(DataGrid_ColumnChanging);
		}

		/// <summary>
		/// Row count of the DataTable bound to the grid; a grid layout must have been built first.
		/// </summary>
		private int GetRowCount()
		{
			DataTable	Table = (DataTable)dataGridDesSet.DataSource;
			return Table.Rows.Count;
		}

		/// <summary>
		/// Appends "title=value" to the summary, comma-separated, using the display title from
		/// m_TitleTbl and any suffix from m_FooterTbl. An OFF list-register entry is left out
		/// entirely.
		/// </summary>
		public override void AddSummary( string strTitle,string strValue )
		{
			// データグリッド拡張を使用しない場合は、_StateSummaryの更新は行わない
			if ((strTitle == cbListReg.Text.ToString()) &&
				(strValue == "OFF"))
			{
				return;
			}

			if( m_strSummary.Length >0 )m_strSummary += ",";

			string	NewTitle = strTitle;
			if( m_TitleTbl[strTitle] != null )
			{
				NewTitle = m_TitleTbl[strTitle].ToString();
			}

			m_strSummary +=NewTitle + "=" + strValue;

			if( m_FooterTbl[strTitle] != null )
			{
				m_strSummary += m_FooterTbl[strTitle].ToString();
			}
		}

		/// <summary>
		/// Picks the list or standard grid method by the checkbox state and returns its success. On
		/// a summary load it also adds one id entry per list row, or the zero-padded IP and the
		/// port of the standard row.
		/// </summary>
		private bool SetDataGrid(bool bSave)
		{
			bool bError = false;

			if(this.cbListReg.Checked)
			{
				// リストタグ拡張使用の場合
				bError = SetDataGridItems_Enable(bSave);
				if( !bSave && m_IsSummary )
				{
					InitID();
					m_TitleTbl[ "id" ] = this.colID;
					foreach(uint uiID in m_uiID)
					{
						AddSummary("id",uiID.ToString());
					}
				}
			}
			else
			{
				// リストタグ拡張未使用の場合
				bError = SetDataGridItems_Disable(bSave);

				if( !bSave && m_IsSummary )
				{
					m_TitleTbl[ "ipaddress" ] = this.colIPAddress;
					m_TitleTbl[ "portno" ] = this.colPortNo;
					string	ipaddr = null;
					CheckValueRange(1,this.m_Item.sIPAddress,out ipaddr);
					string portno = this.m_Item.uiPortNo.ToString();
					AddSummary("ipaddress",ipaddr);
					AddSummary("portno",portno);
				}
			}

			return bError;
		}

		/// <summary>
		/// In list mode, save packs the grid into CustomCnt, IPAddress, PortNo and the chunk keys
		/// C0 to C3, and load parses those chunks back into m_ListView and shows them. Returns
		/// false when a save check fails or any exception is thrown.
		/// </summary>
		private bool SetDataGridItems_Enable(bool bSave)
		{
			try
			{	
				string Str;
				string ID;
				string IP;
				string Port;

				if(bSave)
				{
					int DataCnt;
					
					// リスト作成
					// データグリッドの行数(が入っている行数)を取得
					// 全く入力されていなかったらエラー処理
					DataCnt = this.GetRowCount();
					if(DataCnt == 0)
					{
						string	strMsge = rm.GetString("ONE_SET");

						MessageBox.Show(this,strMsge,this.rm.GetString("ERROR"),
							MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

						return false;
					}
					// With 70 rows the message reports 70 - 64 = 6 rows to delete.
					if(DataCnt > KEY_KETH_LIST_ITEM_COUNT_MAX)
					{
						String		strMsge = rm.GetString("Too_Much_Setting") + "\n" + rm.GetString("DEL_FIT");
						
						strMsge = String.Format(strMsge, DataCnt - KEY_KETH_LIST_ITEM_COUNT_MAX);
						MessageBox.Show(this,strMsge,this.rm.GetString("ERROR"),
							MessageBoxButtons.OK, MessageBoxIcon.Hand);

						return false;
					}

					// 同じIDの存在チェック
					int	intSameID = SameIDExisted(DataCnt);
					// SameIDExisted returns the first repeated ID, which is filled into the
					// message.
					if( intSameID != -1 )
					{
						string	strMsge = rm.GetString("ID_IDENTIFY");
						strMsge = String.Format(strMsge, intSameID);

						MessageBox.Show(this,strMsge,this.rm.GetString("WARN"),
							MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

						return false;
					}

					// リスト数は２桁固定
					if(DataCnt < 10)
					{
						// The count is stored as two digits: 5 rows give "05", 12 rows give "12".
						m_api[string.Format("[node],{0}","CustomCnt")] = "0" + DataCnt.ToString();
					}
					else
					{
						m_api[string.Format("[node],{0}","CustomCnt")] = DataCnt.ToString();
					}
					// ポート番号の桁埋め用
					string	PadDummy = "00000";

					Str = null;

					for(int i = 0;i < DataCnt;i++)
					{
						int Col_Cnt = 0;
						ID = dataGridDesSet[i,Col_Cnt].ToString();
						// IDs are saved as two hex digits, e.g. 10 becomes "0A".
						IDConverter(ref ID,true);
	
						if(Str == null)
						{
							Str = ID;
						}
						else
						{
							Str = Str + "," + ID;
						}
	
						IP = dataGridDesSet[i,Col_Cnt + 1].ToString();
	
						if(i == 0)
						{
							// The first row's address also goes to IPAddress in dotted form before
							// it is converted, and its padded port goes to PortNo.
							m_api[string.Format("[node],{0}","IPAddress")] = IP;
						}

						IPConverter(ref IP,true);
	
						Str = Str + "," + IP;

						Port = dataGridDesSet[i,Col_Cnt + 2].ToString();
						if(Port.Length < 5)
						{
							// Ports are padded to five digits ("80" becomes "00080") before PortNo
							// is written, then turned into four hex digits, e.g. 8501 becomes
							// "2135".
							Port = PadDummy.Substring(0,5 - Port.Length) + Port;
						}

						if(i == 0)
						{
							m_api[string.Format("[node],{0}","PortNo")] = Port;
						}

						PortConverter(ref Port,true);
						Str = Str + "," + Port;

						// 16組行ごとに保存
						if(((i+1) % 16) == 0)
						{
							// After every sixteenth row the chunk is written: rows 1-16 go to C0,
							// rows 17-32 to C1, and so on.
							int	ii = i / 16;
							string dummy = "C" + ii.ToString();
							// ラインデバイス書き込み
							m_api[string.Format("[node],{0}",dummy)] = Str;
							Str = null;
						}
					}

					// 残りの行（64行まで）は空データで埋める
					for(int i = DataCnt;i < KEY_KETH_LIST_ITEM_COUNT_MAX;i++)
					{
						// Unused slots up to 64 are dashes of the same widths as ID, IP and port
						// (2, 8 and 4), so C0 to C3 each end with sixteen records.
						if(Str == null)
						{
							Str = "--,--------,----";
						}
						else
						{
							Str += ",--,--------,----";
						}

						if(((i+1) % 16) == 0)
						{
							int	ii = i / 16;
							string dummy = "C" + ii.ToString();

							// ラインデバイス書き込み
							m_api[string.Format("[node],{0}",dummy)] = Str;
							Str = null;
						}
					}
				}
				else
				{	
					// The first load in list mode reads m_api; later calls only redisplay
					// m_ListView.
					if(!bFirstLoad_Enable)
					{
						uint Set_Cnt = 0;
							
						Set_Cnt = uint.Parse(m_api[string.Format("[node],{0}","CustomCnt")].ToString());

						// A stored count above 64 is capped to 64; a count of 0 gives one default
						// row.
						if(Set_Cnt > KEY_KETH_LIST_ITEM_COUNT_MAX)
						{	
							Set_Cnt = KEY_KETH_LIST_ITEM_COUNT_MAX;
						}

						if(Set_Cnt == 0)
						{
							Set_m_ListView();
						}
						else
						{
							ListItem	ListItem;
							string dummy = null;

							m_ListView.Clear();

							for(uint i = 0;i < Set_Cnt;i++)
							{
								// A new chunk string is fetched at every sixteenth record, e.g.
								// record 16 reads C1.
								if((i % 16) == 0)
								{
									uint	ii = i / 16;
									string strName = "C" + ii.ToString();
									dummy = m_api[string.Format("[node],{0}",strName)].ToString();
								}

								int	iNum = 0;
								iNum = dummy.IndexOf(",");

								if(iNum == -1)
								{
									// No comma left means the chunk ended early. i jumps to the
									// chunk's last index so the loop moves on to the next chunk,
									// e.g. i = 5 becomes 15 and then 16.
									i = (i / 16 + 1) * 16 - 1;
								}
								else
								{
									ID = dummy.Substring(0,iNum);
									if(!IDConverter(ref ID,false))
									{
										if(((i + 1) % 16) != 0)
										{
											// A bad ID skips the rest of its record: the comma, 8
											// IP digits, comma, 4 port digits and comma make 15
											// characters.
											dummy = dummy.Substring(iNum + 15);
										}
									}
									else
									{
										ListItem.uiID = uint.Parse(ID);
										dummy = dummy.Substring(iNum + 1);
										
										iNum = dummy.IndexOf(",");
										if(iNum == -1)
										{
											i = (i / 16 + 1) * 16 - 1;
										}
										else
										{
											IP = dummy.Substring(0,iNum);
											if(!IPConverter(ref IP,false))
											{
												if(((i + 1) % 16) != 0)
												{
													// A bad IP skips its comma, the 4 port digits and
													// the next comma, 6 characters in all.
													dummy = dummy.Substring(iNum + 6);
												}
											}
											else
											{
												ListItem.sIPAddress = IP;
												dummy = dummy.Substring(iNum + 1);
												
												string	strPort;
												iNum = dummy.IndexOf(",");
												// Every record except a chunk's sixteenth must end
												// in a comma; the sixteenth takes the rest of the
												// string.
												if(((i + 1) % 16) != 0)
												{
													if(iNum == -1)
													{
														i = (i / 16 + 1) * 16 - 1;
														strPort = dummy.Substring(0);
													}
													else
													{
														strPort = dummy.Substring(0,iNum);
													}
												}
												else if( iNum == -1 )
												{
													strPort = dummy.Substring(0);
												}
												else
												{
													strPort = dummy.Substring(0,iNum);
												}
					
												if(!PortConverter(ref strPort,false))
												{
													if( ((i + 1) % 16) !=0 && iNum != -1)
													{
														dummy = dummy.Substring(iNum + 1);
													}
												}
												else
												{
													ListItem.uiPortNo = uint.Parse(strPort);
													
													if(((i + 1) % 16) != 0 && iNum != -1)
													{
														dummy = dummy.Substring(iNum + 1);
													}

													// Records with an ID over 255, a bad IP or a port
													// outside 1024-65535 are dropped here; if none
													// remain, one default row is shown.
													if(CheckValidateSetting(ListItem))
													{
														this.m_ListView.Add(ListItem);
													}
												}
											}
										}

									}
								}
							}
						}
						if(m_ListView.Count == 0)
						{
							Set_m_ListView();
						}

						// データグリッドに表示
						UpdateListView(true);
						this.bFirstLoad_Enable = true;
					}
					else
					{
						// データグリッドに表示
						UpdateListView(true);
						// On redisplay this warns when more than 64 rows are held.
						if(this.GetRowCount() > KEY_KETH_LIST_ITEM_COUNT_MAX)
						{				
							string	strMsge = rm.GetString("Too_Much_Setting");
							MessageBox.Show(this,strMsge,rm.GetString("WARN"),MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
						}
					}
				}

				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Standard mode save writes the single row's IP and port in plain form, and as record
		/// "00,&lt;ip hex&gt;,&lt;port hex&gt;" at the head of C0, with every other slot of C0-C3
		/// dashed. Load reads IPAddress and PortNo into m_Item, or uses the default row if they
		/// fail CheckValidateSetting.
		/// </summary>
		private bool SetDataGridItems_Disable(bool bSave)
		{
			try
			{
				string Str;
				string Port;

				if(bSave)
				{
					int DataCnt;
					
					// リスト作成
					// データグリッドの行数(が入っている行数)を取得
					// 全く入力されていなかったらエラー処理
					DataCnt = this.GetRowCount();
					if(DataCnt == 0)
					{
						string	strMsge = rm.GetString("ONE_SET");

						MessageBox.Show(this,strMsge,this.rm.GetString("ERROR"),
							MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

						return false;
					}

					// CustomCnt は常に1
					m_api[string.Format("[node],{0}","CustomCnt")] = "0" + DataCnt.ToString();

					// ポート番号の桁埋め用
					string	PadDummy = "00000";

					// ID固定
					Str = dataGridDesSet[0,0].ToString();
					// In this layout column 0 is the IP and column 1 is the port.
					m_api[string.Format("[node],{0}","IPAddress")] = Str;
					IPConverter(ref Str,true);

					Port = dataGridDesSet[0,1].ToString();
					if(Port.Length < 5)
					{
						Port = PadDummy.Substring(0,5 - Port.Length) + Port;
					}
					m_api[string.Format("[node],{0}","PortNo")] = Port;
					PortConverter(ref Port,true);

					string dummy = "00," + Str + "," + Port;
					for(int i = 1;i < 16;i++)
					{
						dummy = dummy + ",--,--------,----";
					}
					m_api[string.Format("[node],{0}","C0")] = dummy;

					for(int i = 1;i < 4;i++)
					{
						string dummystr = "C";
						dummystr += i.ToString();
						dummy = "--,--------,----";
						for(int j = 1;j < 16;j++)
						{
							dummy = dummy + ",--,--------,----";
						}
						m_api[string.Format("[node],{0}",dummystr)] = dummy;
					}
				}
				else
				{
					if(!bFirstLoad_Diable)
					{
						ListItem	ListItem;
						ListItem.uiID = 0;
						// A missing or non-numeric PortNo throws here, and the method returns
						// false.
						ListItem.uiPortNo = uint.Parse(m_api[string.Format("[node],{0}","PortNo")].ToString());
						ListItem.sIPAddress = m_api[string.Format("[node],{0}","IPAddress")].ToString();

						if(CheckValidateSetting(ListItem))
						{
							m_Item = ListItem;
						}
						else
						{
							Set_m_Item();
						}

						// データグリッドに表示
						UpdateListView(false);
						this.bFirstLoad_Diable = true;
					}
					else
					{
						UpdateListView(false);
					}
				}

				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Converts an ID between decimal text in the grid and two hex digits in storage, in the
		/// direction given by bSave, e.g. "10" and "0A". Returns false and leaves strID unchanged
		/// when parsing fails.
		/// </summary>
		private bool IDConverter(ref string strID, bool bSave)
		{
			try
			{
				if(bSave)
				{
					uint ID = 0;
					ID = uint.Parse(strID);
					strID = ChangetoHexString( ID, 2);
				}
				else
				{
					strID = Convert.ToUInt32(strID,16).ToString();
				}
				return	true;
			}
			catch
			{
				return false;
			}
		}

		private bool IPConverter(ref string strIP, bool bSave)
		{
			try
			{
				string	IP = null;
				if(bSave)
				{
					string	tmpstrIP = strIP;
					uint	uiIP = 0;
					for(uint i = 0;i < 4;i++)
					{
						if(i == 3)
						{
							uiIP = uint.Parse(tmpstrIP);
						}
						else
						{
							int	dummy;
							dummy = tmpstrIP.IndexOf(".");
							if(dummy == -1)
							{
								return false;
							}
							
							uiIP = uint.Parse(tmpstrIP.Substring(0,dummy));
							tmpstrIP = tmpstrIP.Substring(dummy + 1);
						}
						IP += ChangetoHexString( uiIP, 2);
					}
				}
				else
				{
					if(strIP.Length != 8)
					{
						return false;
					}
					IP = Convert.ToUInt32(strIP.Substring(0,2),16).ToString();
					IP += ".";
					IP += Convert.ToUInt32(strIP.Substring(2,2),16).ToString();
					IP += ".";
					IP += Convert.ToUInt32(strIP.Substring(4,2),16).ToString();
					IP += ".";
					IP += Convert.ToUInt32(strIP.Substring(6,2),16).ToString();
				}
				strIP = IP;
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Converts the port between decimal and four hex digits, e.g. 8501 and "2135"; returns
		/// false on a parse failure.
		/// </summary>
		private bool PortConverter(ref string strPortNo,bool bSave)
		{
			try
			{
				if(bSave)
				{
					uint	PortNo = 0;
					PortNo = uint.Parse(strPortNo);
					strPortNo = ChangetoHexString( PortNo, 4);
				}
				else
				{
					strPortNo = Convert.ToUInt32(strPortNo,16).ToString();
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Writes the low uiNum hex digits of uicode in uppercase, zero-filled. Higher digits are
		/// dropped, so 0x1234 with 2 gives "34"; a uiNum other than 1 to 4 yields null.
		/// </summary>
		private string ChangetoHexString(uint uicode,uint uiNum)
		{
			string retString = null;
			char[] chr =  "0123456789ABCDEF".ToCharArray();
			if(uiNum == 4)
			{
				retString = chr[(int)(uicode & 0xF000) >> 12].ToString();
				retString += chr[(int)(uicode & 0xF00) >> 8].ToString();
				retString += chr[(int)(uicode & 0xF0) >> 4].ToString();
				retString += chr[(int)uicode & 0xF].ToString();
			}
			else if(uiNum == 3)
			{
				retString = chr[(int)(uicode & 0xF00) >> 8].ToString();
				retString += chr[(int)(uicode & 0xF0) >> 4].ToString();
				retString += chr[(int)uicode & 0xF].ToString();
			}
			else if( uiNum == 2 )
			{
				retString = chr[ (int)(uicode & 0xF0) >> 4 ].ToString();
				retString += chr[ (int)uicode & 0xF ].ToString();
			}
			else if( uiNum == 1 )
			{
				retString = chr[ (int)uicode & 0xF ].ToString();
			}
			return retString;
		}

		/// <summary>
		/// Refills m_uiID with the IDs of m_ListView in row order.
		/// </summary>
		private void InitID()
		{
			m_uiID.Clear();
			if(m_ListView.Count == 0)
			{
				return;
			}
			else
			{
				for(int i = 0;i < m_ListView.Count;i++)
				{
					m_uiID.Add(((ListItem)m_ListView[i]).uiID);
				}
			}
		}

		public bool Set_m_ListView()
		{
			((DataTable)dataGridDesSet.DataSource).Clear();

			m_ListView.Clear();
			ListItem	ListItem;
			ListItem.uiID = 0;
			ListItem.sIPAddress = "000.000.000.000";
			ListItem.uiPortNo = 8501;

			m_ListView.Add(ListItem);

			return true;
		}

		/// <summary>
		/// The same reset for standard mode's single row.
		/// </summary>
		public bool Set_m_Item()
		{
			((DataTable)dataGridDesSet.DataSource).Clear();

			m_Item.uiID = 0;
			m_Item.sIPAddress = "000.000.000.000";
			m_Item.uiPortNo = 8501;

			return true;
		}


		/// <summary>
		/// Accepts an item with an ID up to 255, an IP of four dot-separated parts each up to 255,
		/// and a port from 1024 to 65535. A non-numeric part throws from uint.Parse; each caller
		/// shown runs this inside a try.
		/// </summary>
		private bool CheckValidateSetting(ListItem Item)
		{
			uint ID = Item.uiID;

			if( ID < 0 || 255 < ID)
			{
				return false;
			}
	
			{
				string strDummy = Item.sIPAddress;
				uint uiIP = 0;

				for(uint i = 0;i < 4;i++)
				{
					if(i == 3)
					{
						uiIP = uint.Parse(strDummy);
					}
					else
					{
						int	iNum;
						iNum = strDummy.IndexOf(".");
						if(iNum == -1)
						{
							return false;
						}

						uiIP = uint.Parse(strDummy.Substring(0,iNum));
						strDummy = strDummy.Substring(iNum + 1);
					}
					if(uiIP < 0 || 255 < uiIP)
					{
						return false;
					}
				}
			}

			uint uiPort = Item.uiPortNo;
			if( uiPort < 1024 || 65535 < uiPort)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Compares each pair of grid IDs and returns the first value seen twice, or -1; e.g. IDs
		/// 3, 5, 3 return 3. A non-numeric ID throws to the caller.
		/// </summary>
		private int SameIDExisted(int iListCnt)
		{
			uint uiID1 = 0;
			uint uiID2 = 0;

			for(int i = 0;i < iListCnt;i++)
			{
				uiID1 = uint.Parse(dataGridDesSet[i,0].ToString());
				for(int j = i + 1; j < iListCnt;j++)
				{
					uiID2 = uint.Parse(dataGridDesSet[j,0].ToString());

					if(uiID1 == uiID2)
					{
						return (int)uiID1;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Refills the bound table from m_ListView in list mode (three columns), or from m_Item in
		/// standard mode (IP in column 0, port in column 1), then rebinds it.
		/// </summary>
		private void UpdateListView(bool bChecked)
		{
			DataTable Table = (DataTable)dataGridDesSet.DataSource;
			Table.Clear();

			if(bChecked)
			{
				for(int i = 0;i < m_ListView.Count;i++)
				{
					DataRow NewRow = Table.NewRow();
					Table.Rows.Add(NewRow);
					dataGridDesSet[i,0] = ((ListItem)m_ListView[i]).uiID.ToString();
					dataGridDesSet[i,1] = ((ListItem)m_ListView[i]).sIPAddress;
					dataGridDesSet[i,2] = ((ListItem)m_ListView[i]).uiPortNo.ToString();
					// Mono ではインデクサで埋めた行が編集中のまま残り、貼り付けの Copy() が既定値を取るため編集を終える
					NewRow.EndEdit();
				}
			}
			else
			{
				DataRow NewRow = Table.NewRow();
				// Mono の DataGrid は AllowNew が false のビューに足した最初の行を描かないため、追加の間だけ許可する
				Table.DefaultView.AllowNew = true;
				Table.Rows.Add(NewRow);
				Table.DefaultView.AllowNew = false;
				dataGridDesSet[0,0] = m_Item.sIPAddress;
				dataGridDesSet[0,1] = m_Item.uiPortNo.ToString();
			}

			dataGridDesSet.DataSource = Table;
		}

		/// <summary>
		/// Switches the grid layout when the list box changes and carries rows across. Turning it
		/// on saves the standard row into m_Item; turning it off saves all list rows into
		/// m_ListView. The other layout is then filled from m_api on its first use, or from its
		/// kept rows after that.
		/// </summary>
		private void cbListReg_CheckedChanged(object sender, System.EventArgs e)
		{
			dataGridDesSet.TableStyles.Clear();

			if(this.cbListReg.Checked)
			{
				// m_Item's port is 0 only before standard mode was ever filled, so an unfilled
				// standard grid is not read.
				if(this.m_Item.uiPortNo != 0)
				{
					m_Item.sIPAddress = dataGridDesSet[0,0].ToString();
					m_Item.uiPortNo = uint.Parse(dataGridDesSet[0,1].ToString());
				}
				linkExport.Enabled = true;
				linkImport.Enabled = true;
				InitEnabledDataGrid();
				SetDataGridItems_Enable(false);
			}
			else
			{
				m_ListView.Clear();
				{
					ListItem	ListItem;
					for(int i = 0;i < GetRowCount();i++)
					{
						ListItem.uiID = uint.Parse(dataGridDesSet[i,0].ToString());
						ListItem.sIPAddress = dataGridDesSet[i,1].ToString();
						ListItem.uiPortNo = uint.Parse(dataGridDesSet[i,2].ToString());
						m_ListView.Add(ListItem);
					}
				}

				linkExport.Enabled = false;
				linkImport.Enabled = false;
				InitDisabledDataGrid();
				SetDataGridItems_Disable(false);
			}
		}

		/// <summary>
		/// Keeps the three columns filling 257 pixels, less the scroll bar width when one shows, by
		/// giving the last column whatever is left; e.g. with a 17-pixel bar, ID 47 and IP 125
		/// leave 68.
		/// </summary>
		private void DataGrid_IDWidthChanged(object sender,System.EventArgs e)
		{
			// 列全体の幅(当然の縦スクロールバー込み)を計算用
			int			MaxWidth = 257;

			// 縦スクロールバーが表示されている時は、縦スクロールバー分の幅を引いておく
			if(IsVScrollBarVisible())
			{
				MaxWidth -= SystemInformation.VerticalScrollBarWidth;
			}

			if(dataGridDesSet.TableStyles[0].GridColumnStyles[0].Width < 47 ||
				(dataGridDesSet.TableStyles[0].GridColumnStyles[0].Width
				+ dataGridDesSet.TableStyles[0].GridColumnStyles[1].Width
				+ dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width) < MaxWidth)
			{
				// 列の幅が最低値(47)だったら、右隣の列を自動修正に任す
				// または総計が全体の長さを下回った時には、右隣の列を自動修正に任す
				dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width = MaxWidth
					- dataGridDesSet.TableStyles[0].GridColumnStyles[0].Width
					- dataGridDesSet.TableStyles[0].GridColumnStyles[1].Width;
			}
		}

		/// <summary>
		/// Same rule for the IP column, with a threshold of 125; its index is 1 in list mode and 0
		/// in standard mode.
		/// </summary>
		private void DataGrid_IPAddrWidthChanged(object sender,System.EventArgs e)
		{
			// 列全体の幅(当然の縦スクロールバー込み)を計算用
			int			MaxWidth = 257;

			// 縦スクロールバーが表示されている時は、縦スクロールバー分の幅を引いておく
			if(IsVScrollBarVisible())
			{
				MaxWidth -= SystemInformation.VerticalScrollBarWidth;
			}

			// リストタグ有効無効の判定
			int			num = 0;

			if(this.cbListReg.Checked)
			{
				num = 1;
			}

			if(dataGridDesSet.TableStyles[0].GridColumnStyles[num].Width < 125||
				(dataGridDesSet.TableStyles[0].GridColumnStyles[0].Width
				+ dataGridDesSet.TableStyles[0].GridColumnStyles[1].Width
				+ dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width) < MaxWidth)
			{
				// 列の幅が最低値(125)だったら、右隣の列を自動修正に任す
				// または総計が全体の長さを下回った時には、右隣の列を自動修正に任す
				dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width = MaxWidth
					- dataGridDesSet.TableStyles[0].GridColumnStyles[0].Width
					- dataGridDesSet.TableStyles[0].GridColumnStyles[1].Width;
			}
		}

		/// <summary>
		/// Hooked only in standard mode, where column 1 is the port; the remainder goes to column
		/// 2, the blank column.
		/// </summary>
		private void DataGrid_PortNoWidthChanged(object sender,System.EventArgs e)
		{
			// 列全体の幅(当然の縦スクロールバー込み)を計算用
			int			MaxWidth = 257;

			// 縦スクロールバーが表示されている時は、縦スクロールバー分の幅を引いておく
			if(IsVScrollBarVisible())
			{
				MaxWidth -= SystemInformation.VerticalScrollBarWidth;
			}

			if(dataGridDesSet.TableStyles[0].GridColumnStyles[1].Width < 85||
				(dataGridDesSet.TableStyles[0].GridColumnStyles[0].Width
				+ dataGridDesSet.TableStyles[0].GridColumnStyles[1].Width
				+ dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width) < MaxWidth)
			{
				// 列の幅が最低値(85)だったら、右隣の列を自動修正に任す
				// または総計が全体の長さを下回った時には、右隣の列を自動修正に任す
				dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width = MaxWidth
					- dataGridDesSet.TableStyles[0].GridColumnStyles[0].Width
					- dataGridDesSet.TableStyles[0].GridColumnStyles[1].Width;
			}
		}
		/// <summary>
		/// データグリッドに入力する文字の長さを制限する
		/// </summary>
		private void DataGrid_ColumnChanging(object sender, DataColumnChangeEventArgs e)
		{
			string curvalue = e.Row[e.Column].ToString();
			string proposevalue = e.ProposedValue.ToString();
			int iColumnNo = 0;

			// Columns are identified by name, so standard mode's blank column is not checked.
			if(e.Column.ColumnName.Equals(colID))
			{
				iColumnNo = 0;
			}
			else if(e.Column.ColumnName.Equals(colIPAddress))
			{
				iColumnNo = 1;
			}
			else if(e.Column.ColumnName.Equals(colPortNo))
			{
				iColumnNo = 2;
			}
			else 
			{
				return ;
			}

			string strNewFmt=null;
			if(!CheckValueRange(iColumnNo, proposevalue, out strNewFmt))
			{
				uint uiMin=0;
				uint uiMax=0;
				string strRange = null;

				if(iColumnNo == 0)
				{
					uiMin=0;
					uiMax=255;
					strRange = string.Format("{0} - {1}", uiMin, uiMax);
				}
				else if(iColumnNo == 1)
				{
					strRange = "000.000.000.000 - 255.255.255.255";
				}
				else
				{
					uiMin=1024;
					uiMax=65535;
					strRange = string.Format("{0} - {1}", uiMin, uiMax);
				}
				ShowRangeError(strRange);
				// An out-of-range value is replaced by the current one, which undoes the edit
				// after the message.
				e.ProposedValue=curvalue;
			}
			else
			{
				e.ProposedValue=strNewFmt;
			}
		}
		/// <summary>
		/// データグリッドに入力される文字が範囲内のものかをチェック
		/// </summary>
		/// <param name="iColumnNo">データグリッドの列挙番号</param>
		/// <param name="strCurrentValue">入力された値</param>
		/// <param name="strNewFmt">修正後の値</param>
		/// <result>true：正常　false：範囲外</result>
		private bool CheckValueRange(int iColumnNo, string strCurrentValue, out string strNewFmt)
		{
			strNewFmt=null;
			try
			{
				uint	uiID = 0;
				// ID
				if(iColumnNo == 0)
				{	
					// uint.Parse throws on negative or non-numeric text, which reaches the catch
					// and returns false.
					uiID = uint.Parse(strCurrentValue);
					if(uiID < 0 || 255 < uiID)
					{
						return false;
					}
					strNewFmt=uiID.ToString();
				}
				// IPアドレス
				else if(iColumnNo == 1)
				{
					uint[] uiIP = new uint[4];
					string	strDummy = null;
			
					string dummy = strCurrentValue;
					for(uint i = 0;i < 4;i++)
					{
						if(i == 3)
						{
							// The last part is whatever follows the third dot, so "1.2.3.4.5"
							// fails to parse here.
							uiIP[i] = uint.Parse(dummy);
						}
						else
						{
							int	iNum;
							iNum = dummy.IndexOf(".");
							if(iNum == -1)
							{
								return false;
							}
							strDummy = dummy.Substring(0,iNum);
							uiIP[i] = uint.Parse(strDummy);
							dummy = dummy.Substring(iNum + 1);

						}
						if(uiIP[i] < 0 || 255 < uiIP[i])
						{
							return false;
						}
					}

					strNewFmt=string.Format("{0:000}.{1:000}.{2:000}.{3:000}", uiIP[0], uiIP[1], uiIP[2], uiIP[3]);
				}
				// ポート番号
				else
				{
					uiID = uint.Parse(strCurrentValue);
					if(uiID < 1024 || 65535 < uiID)
					{
						return false;
					}
					strNewFmt=uiID.ToString();
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 右クリックを行ない、範囲選択状態にある時には、右クリックメニュー出現
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dataGridDesSet_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The menu is cleared first and reattached only when a right click lands on a row that
			// is selected.
			try
			{
				if(this.cbListReg.Checked)
				{
					// いったんクリアする
					this.dataGridDesSet.ContextMenu = null;
					int CurrentRow = this.dataGridDesSet.CurrentCell.RowNumber;

					DataGrid.HitTestInfo HitTest;
					HitTest = dataGridDesSet.HitTest(e.X,e.Y);

					if(HitTest.Type == DataGrid.HitTestType.Cell)
					{
						if(e.Button == MouseButtons.Left)
						{
							// フォーカスと下位行数が同じで、以前の選択していた行数とが違っていたときに、
							// 新しい行を追加
							if(HitTest.Row > CurrentRow && GetRowCount() == HitTest.Row)
							{
								DataTable	Table = (DataTable)dataGridDesSet.DataSource;
								DataRow NewRow = Table.NewRow();
								Table.Rows.Add(NewRow);

								int	dummy = int.Parse(dataGridDesSet[HitTest.Row - 1,0].ToString()) + 1;
								// ＩＤが規定の文字の領域、オーバーしたらリセット
								if(dummy > 255)dummy = 0;
								NewRow[0] = dummy.ToString();

								string strDummy = dataGridDesSet[HitTest.Row - 1 ,1].ToString();

								//IPアドレス設定
								IncrementIPAddr(ref strDummy);
								NewRow[1] = strDummy;

								dataGridDesSet.DataSource = Table;
							}
							else if(GetRowCount() == 0)
							{
								// With no rows, a click adds the first row with ID 0 and address
								// 000.000.000.000.
								DataTable	Table = (DataTable)dataGridDesSet.DataSource;
								DataRow NewRow = Table.NewRow();
								Table.Rows.Add(NewRow);
								NewRow[0] = "0";
								NewRow[1] = "000.000.000.000";

								dataGridDesSet.DataSource = Table;
							}
						}
						else if(e.Button == MouseButtons.Right)
						{
							// 右クリックで選択行の場合のみコンテキストメニューを表示
							for(int i = 0;i < GetRowCount();i++)
							{
								if(dataGridDesSet.IsSelected(i))
								{
									if(HitTest.Row == i)
									{
										this.dataGridDesSet.ContextMenu = this.contextMenu_RightClick;
									}
								}
							}
						}
					}
					else if(HitTest.Type == DataGrid.HitTestType.RowHeader)
					{
						// 右クリックで行背表面選択の場合にコンテキストメニューを表示
						if(e.Button == MouseButtons.Right)
						{
							for(int i = 0;i < GetRowCount();i++)
							{
								if(dataGridDesSet.IsSelected(i))
								{
									if(HitTest.Row == i)
									{
										this.dataGridDesSet.ContextMenu = this.contextMenu_RightClick;
									}
								}
							}
						}
					}
				}
			}
			catch
			{
				
			}
		}
		
		/// <summary>
		/// IPアドレスを一つ増加させる
		/// </summary>
		/// <param name="IPAddr"></param>
		private void IncrementIPAddr(ref string strIPAddr)
		{
			try
			{
				uint[] uiIP = new uint[4];

				string strDummy=null;
				string IPAddr = strIPAddr;						

				// IPアドレスを配列に分解
				// "000.000.000.01"→[0][0][0][01]
				bool bIncrement = false;
				for(uint i = 0;i < 4;i++)
				{
					if(i == 3)
					{
						uiIP[i] = uint.Parse(IPAddr);
					}
					else
					{
						int	iNum;
						iNum = IPAddr.IndexOf(".");
						if(iNum == -1)
						{
							break;
						}
						
						strDummy = IPAddr.Substring(0,iNum);
						uiIP[i] = uint.Parse(strDummy);
						IPAddr = IPAddr.Substring(iNum + 1);
					}
					
					if(uiIP[i] < 0 || 255 < uiIP[i])
					{
						break;
					}
				}
						
				// 配列を後ろから、順にチェック
				// 最大値のみ取る場合は配列の繰り上がりを行ない、
				// それ以外の場合は一つのみ繰り上げる
					
				for(uint i = 4;i > 0;i--)
				{
					if(uiIP[i - 1] +1 <= 255)
					{
						bIncrement = true;
						uiIP[i - 1]++;
						break;
					}
					uiIP[i - 1] = 0;
				}

				// IPアドレス最大値(255.255.255.255)のときは初めに戻す
				// ありえないけど・・・
				if(!bIncrement)
				{
					uiIP[0] = 0;
					uiIP[1] = 0;
					uiIP[2] = 0;
					uiIP[3] = 0;
				}
				// 配列を"ABC.DEF.GH.IJ" の形の文字列に結合
				strIPAddr = string.Format("{0:000}.{1:000}.{2:000}.{3:000}", uiIP[0], uiIP[1], uiIP[2], uiIP[3]);
			}
			catch
			{
			}
		}

		/// <summary>
		/// リストテーブル拡張用の機能を実装するため、ショートカットキーの定義を追加する
		/// Ctrl+C でコピー
		/// Ctrl+V でペースト
		/// Enter で選択行の書き方になった入力完了後、次行を追加
		/// Tab のタブオーダー変更
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Acts only in list mode; every other key, and any exception, goes to the base
			// handler.
			try
			{
				if(this.cbListReg.Checked)
				{
					if(keyData == (Keys.C | Keys.Control))
					{
						// コピー
						m_clipboard.Clear();

						// Copy takes every selected row in order; with none selected, the key
						// passes on and the buffer is left empty.
						for(int i = 0;i < GetRowCount();i++)
						{
							if(dataGridDesSet.IsSelected(i))
							{
								ListItem	ListItem;
								ListItem.uiID = uint.Parse(dataGridDesSet[i,0].ToString());
								ListItem.sIPAddress = dataGridDesSet[i,1].ToString();
								ListItem.uiPortNo = uint.Parse(dataGridDesSet[i,2].ToString());

								m_clipboard.Add(ListItem);
							}
						}

						if(this.m_clipboard.Count == 0)
						{
							return base.ProcessCmdKey(ref msg, keyData);
						}

						return true;
					}

					// ペースト
					else if(keyData == (Keys.V | Keys.Control))
					{
						if(this.m_clipboard.Count == 0)
						{
							return base.ProcessCmdKey(ref msg, keyData);
						}

						// Paste inserts before the first selected row, or appends when no row is
						// selected.
						int dummy = GetRowCount();
						for(int i = 0;i < GetRowCount();i++)
						{
							if(this.dataGridDesSet.IsSelected(i))
							{
								dummy = i;
								break;
							}
						}
						// sameflag marks an append, or a single copied row equal to the last row.
						// Otherwise the table is replaced by a copy, which needs the
						// ColumnChanging handler attached again.
						bool sameflag = false;
						if(dummy == GetRowCount())
						{
							sameflag = true;
						}
						else if(dummy == GetRowCount() - 1 && m_clipboard.Count == 1)
						{
							ListItem	ListItem;

							ListItem = ((ListItem)this.m_clipboard[0]);
							if(ListItem.uiID.ToString() == dataGridDesSet[GetRowCount() - 1,0].ToString())
							{
								if(ListItem.sIPAddress == dataGridDesSet[GetRowCount() - 1,1].ToString())
								{
									if(ListItem.uiPortNo.ToString() == dataGridDesSet[GetRowCount() - 1,2].ToString())
									{
										sameflag = true;
									}
								}
							}
						}
						DataTable Table = (DataTable)dataGridDesSet.DataSource;
						for(int i = 0;i < m_clipboard.Count;i++)
						{
							DataRow NewRow = Table.NewRow();
							Table.Rows.InsertAt(NewRow,dummy + i);
							ListItem ListItem;
							ListItem = ((ListItem)this.m_clipboard[i]);
							NewRow[0] = ListItem.uiID.ToString();

							NewRow[1] = ((ListItem)this.m_clipboard[i]).sIPAddress;
							ListItem = ((ListItem)this.m_clipboard[i]);
							NewRow[2] = ListItem.uiPortNo.ToString();
						}
						if(sameflag)
						{
							dataGridDesSet.DataSource = Table;
						}
						else
						{
							DataTable newTable = Table.Copy();
							newTable.ColumnChanging += new DataColumnChangeEventHandler(DataGrid_ColumnChanging);
							dataGridDesSet.DataSource = newTable;
						}
						// The pasted rows are left selected, e.g. two rows pasted at 3 select rows
						// 3 and 4.
						dataGridDesSet.CurrentRowIndex = dummy;
						for(int i = 0;i < m_clipboard.Count;i++)
						{
							this.dataGridDesSet.Select(dummy + i);
						}
						
						return true;
					}
					// Enter で1行追加、
					else if(keyData == Keys.Return && dataGridDesSet.ContainsFocus)
					{
						// Enter on the last row adds a row that continues it, like a click below
						// the last row; on other rows Enter passes on.
						int CurrentRow = dataGridDesSet.CurrentCell.RowNumber;
						if(GetRowCount() == CurrentRow + 1)
						{
							DataTable Table = (DataTable)dataGridDesSet.DataSource;
							DataRow NewRow = Table.NewRow();
							Table.Rows.Add(NewRow);

							int	dummy = int.Parse(dataGridDesSet[CurrentRow,0].ToString()) + 1;
							// ＩＤが規定の文字の領域、オーバーしたらリセット
							if(dummy > 255)dummy = 0; 
							NewRow[0] = dummy.ToString();

							string strDummy = dataGridDesSet[CurrentRow,1].ToString();

							//IPアドレス設定
							IncrementIPAddr(ref strDummy);
							NewRow[1] = strDummy;

							dataGridDesSet.DataSource = Table;
							dataGridDesSet.CurrentRowIndex = CurrentRow + 1;
							return true;
						}
						else
						{
							return base.ProcessCmdKey(ref msg, keyData);
						}
					}
					// Tabキーのタブオーダー変更
					// 行が無い時にTabキーが押された時に行を1追加
					else if(keyData == Keys.Tab && dataGridDesSet.Focused)
					{
						// Tab in an empty grid adds the first row instead of moving focus.
						if(GetRowCount() == 0)
						{
							DataTable Table = (DataTable)dataGridDesSet.DataSource;
							DataRow NewRow = Table.NewRow();
							Table.Rows.Add(NewRow);
							NewRow[0] = "0";
							NewRow[1] = "000.000.000.000";
							dataGridDesSet.DataSource = Table;
							return true;
						}

						return base.ProcessCmdKey(ref msg, keyData);
					}
					else
					{
						return base.ProcessCmdKey(ref msg, keyData);
					}
				}
				else
				{
					return base.ProcessCmdKey(ref msg, keyData);
				}
			}
			catch
			{
				return base.ProcessCmdKey(ref msg, keyData);
			}
		}

		/// <summary>
		/// Removes selected rows in ascending order. Each removal shifts later rows up, so the
		/// index minus the count already removed is used; e.g. selected rows 1 and 3 remove index
		/// 1, then index 2.
		/// </summary>
		private void Delete_Click(object sender,System.EventArgs e)
		{
			uint		DeleteNum = 0;
			int[]		DeleteArray = new int[GetRowCount()];
			int			i = 0;

			for(i = 0;i < GetRowCount();i++)
			{
				if(dataGridDesSet.IsSelected(i))
				{
					DeleteArray[DeleteNum] = i;
					DeleteNum++;
				}
			}

			if(DeleteNum == 0)
			{
				return;
			}

			DataTable Table =  (DataTable)dataGridDesSet.DataSource;
			for(int ii = 0;ii < DeleteNum;ii++)
			{
				Table.Rows.RemoveAt(DeleteArray[ii] - ii);
			}
			dataGridDesSet.DataSource = Table;
		}

		private void dataGridDesSet_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Only the list layout is adjusted; bVScroll makes each shrink or restore happen once
			// per scroll bar change.
			if(this.cbListReg.Checked)
			{
				// 縦スクロールバーが見られる時は
				if(!bVScroll && IsVScrollBarVisible())
				{
					// 横スクロールバーが表示されてしまうため、横幅を縦スクロールバーの幅分小さくする
					this.dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width -= SystemInformation.VerticalScrollBarWidth;
					bVScroll = true;
				}
					// 縦スクロールバーが見られない時は
				else if(bVScroll && !IsVScrollBarVisible())
				{
					// 上で小さくした横幅を元に戻す
					bVScroll = false;
					this.dataGridDesSet.TableStyles[0].GridColumnStyles[2].Width += SystemInformation.VerticalScrollBarWidth;
				}
			}
		}

		/// <summary>
		/// Looks for the grid's child VScrollBar and returns its visibility, or false when there is
		/// none.
		/// </summary>
		private bool IsVScrollBarVisible()
		{
			foreach(Control C in this.dataGridDesSet.Controls)
			{
				if(C.GetType().Equals(typeof(VScrollBar)))
				{
					return C.Visible;
				}
			}
			return false;
		}

		// [Default] Button
		private void bnDefault_Click(object sender, System.EventArgs e)
		{
			//	Recover factory default value.
			this.SetDefaultValue(true);
		}

		/// <summary>
		/// With more than one list row the question first warns about the list, and Cancel is the
		/// default button. Returns uint.MaxValue when cancelled, otherwise the result of the
		/// parameterless SetDefaultValue.
		/// </summary>
		public override uint SetDefaultValue(bool bConfirm, string strTitle)
		{
			//	Confirm before exec this method if the arg "bConfirm" is true:
			string strQ = null;

			if( this.cbListReg.Checked && this.GetRowCount() > 1 )
			{
				strQ = rm.GetString("ReStoreDefault");
				strQ = strQ + "\n" + m_rmString.GetString("QuestionDefault");
			}
			else
			{
				strQ = m_rmString.GetString("QuestionDefault");
			}

			if( bConfirm &&
				DialogResult.Cancel == MessageBox.Show(this, strQ, strTitle,
													 MessageBoxButtons.OKCancel,
													 MessageBoxIcon.Question,
													 MessageBoxDefaultButton.Button2))
			{
				//	Cancelled.
				return uint.MaxValue;
			}

			/*	Delegate */
			return SetDefaultValue();
		}

		/**********************************************
		 *          Head Processing of with CSV       *
		 **********************************************/
		private void linkImport_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Import runs ReadCsv, GetCsvRowTitleIndex and SetfromCsv in that order. ReadCsv shows
			// its own messages; other failures and exceptions show ImportError.
			try
			{
				if(ImportFileDialog.ShowDialog() == DialogResult.OK)
				{
					CsvRecord[] record = null;

					// Load CSV File
					if(!ReadCsv(ImportFileDialog.FileName, out record))
					{
						//この時点で、エラーダイアログを表示。だから、下記の処理を抜けて終了
						return;
					}

					if(record == null)
					{
						MessageBox.Show(rm.GetString("ImportError"), rm.GetString("ImportTitle"),MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}

					Hashtable hsTable = new Hashtable();
					if(!GetCsvRowTitleIndex(record,ref hsTable))
					{
						MessageBox.Show(rm.GetString("ImportError"), rm.GetString("ImportTitle"),MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}

					if(!SetfromCsv(hsTable,record))
					{
						MessageBox.Show(rm.GetString("ImportError"), rm.GetString("ImportTitle"),MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}
			catch
			{
				MessageBox.Show(rm.GetString("ImportError"), rm.GetString("ImportTitle"),MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			return;
		}

		/// <summary>
		/// CSVを引数に読み込む
		/// </summary>
		/// <param name="strFileName">ファイル名</param>
		/// <param name="record">CSV情報</param>
		/// <returns>true:読み込み成功 false:読み込み失敗</returns>
		private bool ReadCsv(string strFileName, out CsvRecord[] record)
		{
			// Reads the file twice with code page 932, first counting non-empty lines, then
			// turning each one into a CsvRecord. Fewer than two non-empty lines, a header and one
			// row, fail.
			StreamReader	sr = null;
			record = null;

			try
			{
				// UTF-16 ビッグエンディアンの BOM があるかを確認
				FileStream fs = new FileStream(strFileName, FileMode.Open, FileAccess.Read);
				// If the first byte is not 0xFE, && skips the second read.
				if(fs.ReadByte() == 0xFE && fs.ReadByte() == 0xFF)
				{
					fs.Close();
					MessageBox.Show(rm.GetString("ImportError"), rm.GetString("ImportTitle"),MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
				fs.Close();

				// Read Count of the line
				sr = new StreamReader(strFileName, System.Text.Encoding.GetEncoding(932));

				int count = 0;
				int idx = 0;
				string buf;

				while((buf=sr.ReadLine())!=null)
				{
					if(buf.Length != 0)
					{
						count++;
					}
				}
				sr.Close();

				if(count < 2)
				{
					MessageBox.Show(rm.GetString("ImportError"), rm.GetString("ImportTitle"),MessageBoxButtons.OK, MessageBoxIcon.Hand);
					record = null;
					return false;
				}

				record = new CsvRecord[count];

				sr = new StreamReader(strFileName, System.Text.Encoding.GetEncoding(932));

				while (idx<count && (buf=sr.ReadLine())!=null)
				{
					if(buf.Length != 0)
					{
						record[idx++] = new CsvRecord(buf);
					}
				}
				sr.Close();
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message, rm.GetString("ImportTitle"),MessageBoxButtons.OK, MessageBoxIcon.Hand);
				try
				{
					if(sr!=null)
					{
						sr.Close();
					}
				}
				catch
				{
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// CSVのタイトル行取得
		/// </summary>
		/// <param name="record">CSV情報</param>
		/// <param name="hsTable">要素毎のタイトル対応表</param>
		/// <returns></returns>
		private bool GetCsvRowTitleIndex(CsvRecord[] record, ref Hashtable hsTable)
		{
			// Finds the header row by the keywords ID, IP ADDRESS and PORT NO., matched
			// case-insensitively, and stores their columns in iPos and their row in hsTable. A
			// keyword on a later row restarts from that row. On the tracked row, any other cell
			// except an empty last cell clears all positions, so "ID,IP Address,Port No.," passes
			// but "ID,Name,IP Address,Port No." does not. Always returns true; SetfromCsv checks
			// iPos.
			iPos[ (int)CSV_INFO.ID ] = -1;
			iPos[ (int)CSV_INFO.IPADDR ] = -1;
			iPos[ (int)CSV_INFO.PORTNO ] = -1;

			int			top = 0;
			string		strWk = null;

			// CSVのデータから、*IP Address*ID*Port No. がヘッダ行の位置を取得
			for( int i = 0; i < record.Length; i ++ ){
				int j = 0;
				for(j = 0; j < record[i].Cols.Length; j ++ ){
					strWk = record[i].Cols[j];
					strWk = strWk.ToUpper();

					if( (strWk == "ID") || (strWk == "IP ADDRESS") || (strWk == "PORT NO.") ){
						if(top != i ){
							iPos[(int)CSV_INFO.ID]=-1;
							iPos[(int)CSV_INFO.IPADDR]=-1;
							iPos[(int)CSV_INFO.PORTNO]=-1;
							top = i;
						}
						switch( strWk ){
							case "ID":
								iPos[ (int)CSV_INFO.ID ] = j;
								hsTable["ID"]= i;	//取り込んだファイルのid行目を記憶
								break;
							case "IP ADDRESS":
								iPos[ (int)CSV_INFO.IPADDR ] = j;
								hsTable["IP Address"]= i;
								break;
							case "PORT NO.":
								iPos[ (int)CSV_INFO.PORTNO ] = j;
								hsTable["Port No."]= i;
								break;
							default:
								break;
						}
						continue;
					}

					if(top == i )
					{
						if(strWk != "" || j != record[i].Cols.Length - 1 )
						{
							iPos[(int)CSV_INFO.ID]=-1;
							iPos[(int)CSV_INFO.IPADDR]=-1;
							iPos[(int)CSV_INFO.PORTNO]=-1;
							break;
						}
					}
				}
			}
			return true;	//取り込んで保持
		}

		/// <summary>
		/// Needs all three headers within the first three columns, and treats every record after
		/// the header row as data, e.g. five records with the header at 0 give four rows. Rows are
		/// validated, IPs zero-padded and IDs checked for duplicates before the grid is touched;
		/// any failure or exception returns false.
		/// </summary>
		private bool SetfromCsv(Hashtable hsTable, CsvRecord[] record)
		{
			//	CSVファイル読込
			try
			{
				// データ行がスタートして良いか判定
				int ccc;
				for(ccc=0;ccc<3;ccc++)
				{
					if( iPos[ccc] == -1 || iPos[ccc] > 2 ){
						return false;
					}
				}

				// データ行スタート
				int		StartLow = Convert.ToInt32(hsTable["ID"]);

				if(record.Length - StartLow - 1 == 0)
				{
					return false;
				}
				string[,]	str = new string[record.Length - StartLow - 1,3];

				for(int i = 1; i < record.Length - StartLow; i ++)
				{
					// 内容が壊れていないか？
					ListItem	tmpList;
					tmpList.uiID = uint.Parse(record[StartLow + i].Cols[iPos[(int)CSV_INFO.ID]]);
					tmpList.sIPAddress = record[StartLow + i].Cols[iPos[(int)CSV_INFO.IPADDR]];
					tmpList.uiPortNo = uint.Parse(record[StartLow + i].Cols[iPos[(int)CSV_INFO.PORTNO]]);
					if( !CheckValidateSetting( tmpList ) ){
						// 内容が壊れている。
						return false;
					}
					str[i - 1,(int)CSV_INFO.ID] = record[StartLow + i].Cols[iPos[(int)CSV_INFO.ID]];
					string	strNewStr;
					if(!CheckValueRange( (int)CSV_INFO.IPADDR, tmpList.sIPAddress, out strNewStr ) ){
						// 内容が壊れている。
						return false;
					}
					str[i - 1,(int)CSV_INFO.IPADDR] = strNewStr;
					str[i - 1,(int)CSV_INFO.PORTNO] = record[StartLow + i].Cols[iPos[(int)CSV_INFO.PORTNO]];
				}

				if(this.SameIDExisted(str))
				{
					// 内容が壊れている。
					return false;
				}

				// Checking the box rebuilds the list layout through cbListReg_CheckedChanged when
				// it was off, so the table below has three columns.
				this.cbListReg.Checked = true;
				DataTable	Table = (DataTable)dataGridDesSet.DataSource;
				Table.Clear();
				for(int i = 0;i< record.Length - StartLow - 1;i ++)
				{
					DataRow NewRow = Table.NewRow();
					Table.Rows.Add(NewRow);
					dataGridDesSet[i,0] = str[i,0];
					dataGridDesSet[i,1] = str[i,1];
					dataGridDesSet[i,2] = str[i,2];
					NewRow.EndEdit();
				}
				dataGridDesSet.DataSource = Table;
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// CSVで入力されたIDに重複があるかを確認
		/// </summary>
		/// <param name="strDataGrid"></param>
		/// <returns></returns>
		private bool SameIDExisted(string[,] strDataGrid)
		{
			// Length / 3 is the row count, since the array has three columns.
			uint uiID1 = 0;
			uint uiID2 = 0;

			for(int i = 0;i < strDataGrid.Length / 3 ;i++)
			{
				uiID1 = uint.Parse(strDataGrid[i,0]);
				for(int j = i + 1;j < strDataGrid.Length / 3;j++)
				{
					uiID2 = uint.Parse(strDataGrid[j,0]);
					if(uiID1 == uiID2)
					{
						return true;	
					}
				}
			}
			return false;
		}

		/**********************************************
		 *          Final Processing of with CSV       *
		 **********************************************/
		private void linkExport_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Exports only in list mode, with at least one row and no duplicate ID; the dialog
			// starts in the application folder.
			try
			{
				string	strPathName = Application.StartupPath;
				ExportFileDialog.InitialDirectory = strPathName;

				if(this.cbListReg.Checked)
				{
					int DataCnt = GetRowCount();
					if(DataCnt == 0)
					{
						MessageBox.Show(rm.GetString("ExportError"), rm.GetString("ExportTitle"),MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
					int SameID = SameIDExisted(DataCnt);
					if(SameID != -1)
					{
						string	strMsge = rm.GetString("ID_IDENTIFY");
						strMsge = String.Format(strMsge, SameID);
						MessageBox.Show(this,strMsge,this.rm.GetString("WARN"),
							MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return;
					}
				}
				else
				{
					return;
				}

				if(ExportFileDialog.ShowDialog() == DialogResult.OK)
				{
					CsvRecord[]	record = null;
					GetExportFileInfo(ref record);
					if(record == null)
					{
						MessageBox.Show(rm.GetString("ExportError"), rm.GetString("ExportTitle"),MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
					// ファイルへの書き込み
					WriteCsv(ExportFileDialog.FileName, record);
				}
			}
			catch
			{
				MessageBox.Show(rm.GetString("ExportError"), rm.GetString("ExportTitle"),MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// CSV保存用に情報取得
		/// </summary>
		/// <param name="record">CSV情報</param>
		private void GetExportFileInfo(ref CsvRecord[] record)
		{
			// リストテーブル拡張はCSVに拡張内容があれば出力し、無ければ出力しない。
			int	curRow = 0;
			// One header record plus one per grid row. The header "id,IP Address,Port No." is
			// recognized by GetCsvRowTitleIndex after upper-casing, so an exported file can be
			// imported again.
			curRow = GetRowCount();
			record = new CsvRecord[curRow + 1];

			// ヘッダ行
			string	strRecord = string.Format("{0},{1},{2}", "id", "IP Address", "Port No.");
			record[0] = new CsvRecord(strRecord);
			GetExportListRstInfo(1, ref record);
		}

		/// <summary>
		/// 基本設定テーブル部分のCSV保存用情報を取得する
		/// </summary>
		/// <param name="record">csv情報</param>
		private void GetExportListRstInfo(int iStartIndex, ref CsvRecord[] record)
		{
			// Fills the records from iStartIndex on with each grid row as ID, IP and port text.
			int	curRow = 0;
			string	strRecord;

			if(cbListReg.Checked)
			{
				for(int i = 0;i < GetRowCount();i++)
				{
					strRecord = string.Format("{0},{1},{2}", dataGridDesSet[i,0], dataGridDesSet[i,1], dataGridDesSet[i,2]);
					record[iStartIndex + curRow] = new CsvRecord(strRecord);
					curRow ++;
				}
			}
		}

		/// <summary>
		/// CSVの書き込みを行なう
		/// </summary>
		/// <param name="strFileName">ファイルパス</param>
		/// <param name="record">リストテーブル拡張部情報</param>
		/// <returns>true:正常 false:異常</returns>
		private bool WriteCsv(string strFileName, CsvRecord[] record)
		{
			// Overwrites the file with code page 932 text, one line per record with its columns
			// joined by commas. Errors show the exception message and return false.
			if(record == null)
			{
				return false;
			}

			StreamWriter	sw = null;
			try
			{
				sw = new StreamWriter(strFileName, false, System.Text.Encoding.GetEncoding(932));

				for(int i = 0;i< record.Length;i ++)
				{
					string[]	strs = record[i].Cols;
					string		strout = null;
					for(int j = 0;j < strs.Length;j++)
					{
						if(j != 0)
						{
							strout += ",";
						}
						strout += strs[j];
					}

					sw.WriteLine(strout);
				}

				sw.Close();
				return true;
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,rm.GetString("ExportTitle"),MessageBoxButtons.OK, MessageBoxIcon.Hand);
				try
				{
					if(sw!=null)
					{
						sw.Close();
					}
				}
				catch
				{
				}
				return false;
			}
		}
		/// <summary>
		/// When the selector creates a new tag, it is given a model that no tag it holds already
		/// uses.
		/// </summary>
		private void NewClicked( object sender, EventArgs e )
		{
			// 新規用モデルを決定する
			KEY_KETH_SelectTagControl.NewModel = GetNewTagModel();
		}
		/// <summary>
		/// Indeterminate状態を考慮した、新規登録用モデルの取得
		/// </summary>
		/// <returns></returns>
		private ushort GetNewTagModel()
		{
			// Tries tag slots 0 to 31 in bits 8 and up, combined with the series index, the tag
			// bit 128 and the RMW bit 64 if checked, and returns the first model the selector
			// lacks. E.g. series 1, RMW on, slots 0 and 1 taken: 1 + 2·256 + 128 + 64 = 705. If
			// all 32 are taken, the slot-31 value is returned.
			ushort retval=0;
			for ( ushort i = 0; i < KEY_KETH_TAG_FILE_COUNT_MAX; i++ ){
				retval = (ushort)(this.cbSeries.SelectedIndex + (i<<8) + KEY_KETH_MODEL_TAG_SUPPORT_MASK);
				// RMW を取得
				if ( rdRMWON.Checked ){
					retval += KEY_KETH_PLC_MODEL_RMW_MODE_MASK;
				}

				if ( !KEY_KETH_SelectTagControl.ContainsModel(retval) ){
					break;
				}
			}
			return retval;
		}

		/// <summary>
		/// Tag selection is enabled only for KV3000_5000 (with label2 shown) and KVX300_500; other
		/// series turn tag use off and disable the selector.
		/// </summary>
		private void cbSeries_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ( cbSeries.SelectedIndex == (int)DRV_KEY_KETH_PLC_SERIES_TYPE.PLC_KEY_KV3000_5000 ){
				KEY_KETH_SelectTagControl.Enabled = true;
				label2.Visible = true;
			}else if ( cbSeries.SelectedIndex == (int)DRV_KEY_KETH_PLC_SERIES_TYPE.PLC_KEY_KVX300_500 ){
				KEY_KETH_SelectTagControl.Enabled = true;
				label2.Visible = false;
			}else{
				KEY_KETH_SelectTagControl.UseTag = false;
				KEY_KETH_SelectTagControl.Enabled = false;
				label2.Visible = false;
			}
		}

		//アドレス情報
		public override bool	NeedObtainAddressName()
		{
			return	true;
		}
		/// <summary>
		/// Wraps the PLC name and its address list with a new tag data helper from the driver
		/// property and hands them to the selector. DDX_SelectedTag later rewrites these addresses
		/// when unused tags are removed. Always returns 1.
		/// </summary>
		public override uint	NotifyUsingAddressName( string plcName, AddressInformation[] informations )
		{
			KEY_KETH_SelectTagControl.SetUsingTagInfo(
				new UsingTagInfomation( _DrvProp.NewDriverTagDataHelper(), plcName, informations ) );

			return	1;
		}


	}

}
