/*
 * Reads a tab-separated tag export into a DataTable and locates the needed columns by localized
 * header text, falling back to fixed positions when a header is missing. It then turns each row
 * into tag, address-cache and generated data-type records for import. Open must run first, because
 * it fills _GlobalTagsTable and the column indexes that GetAnalyzeData reads. GetAnalyzeData walks
 * the rows in order and keeps array start state across rows, so a run of element rows such as
 * "A[0]", "A[1]" collapses into one ARRAY tag. Generated ARRAY and STRING types collect in
 * _ImportDataTypeList, and outcomes are written to an ImportLog.
 */
using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Data.OleDb;
using System.Data;
using System.Collections;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.Def;
using BradeVel.BaseClasses.EditDriver.TagData.Form;

namespace BradeVel.Drivers.KEY_KETH.TagData
{
	public class KEY_KETH_ImportHandler : ICounterOwner
	{
		private KEY_KETH_TagFile _TagFile;
        /// <summary>
        /// Created anew by each GetAnalyzeData call and handed out through ICounterOwner.Counter;
        /// it is null until the first call.
        /// </summary>
        protected Counter _AnalyzeCounter;
		private ImportLog _importLog;
        private TagDataProgressForm _ProgressDlg;       
        /// <summary>
        /// Read by Open through ImportTXTFile and recorded in the ImportLog that GetAnalyzeData
        /// creates.
        /// </summary>
        private string _filepath;

        #region 列名のインデックスのデフォルト定数
        // インポートファイルの列数はユーザーが自由に変えられるのでデフォルト値
        // 参照しておいたほうがよいので定数定義
        // インポートファイルの読み込み優先度は列名文字列からの取得→デフォルト値からの取得

        // デフォルトの第1列の列名は「Module name」です。
        private int _ScopeNameIndex;
        // デフォルトの第2列の列名は「Variable name」です。
        private int _TagNameIndex;
        // デフォルトの第3列の列名は「Data type」です。
        private int _DataTypeIndex; 
        // デフォルトの第8列の列名は「Comment 1」です。
        private int _CommentIndex;   
        // デフォルトの第7列の列名は「Constant」です。
        private int _ConstantIndex; 
        // デフォルトの第4列の列名は「Assigned devices」です。文字列で返します。
        private int _AddressIndex;

        /// <summary>
        /// Zero-based fallback positions, set by SetDefaultClamnIndex before any header lookup. For
        /// example, the comment default 7 is the eighth column, and it becomes 8 when an "OPC UA"
        /// column exists.
        /// </summary>
        private const int KEY_KETH_SCOPE_NAME_DEFAULT_INDEX = 0; //Module name/ 0
        private const int KEY_KETH_TAG_NAME_DEFAULT_INDEX = 1; // Variable name / 1
        private const int KEY_KETH_DATA_TYPE_DEFAULT_INDEX = 2; //Data type  / 2
        private const int KEY_KETH_COMMENT_DEFAULT_INDEX = 7; // Comment 1 / 7
        private const int KEY_KETH_CONSTANT_DEFAULT_INDEX = 6; // Constant / 6
        private const int KEY_KETH_ADDRESS_DEFAULT_INDEX = 3; // Assigned devices / Assignment destination / 3

        #endregion

        #region 先頭行の列数
        // グローバルタグのインポートファイルでの先頭行の列数の最低値です。
        private const int KEY_KETH_GLOBAL_TAG_TXT_MIN_COLUMNS = 8;

        // インポートファイルで読み込む行の列数の最低値です。
        private const int KEY_KETH_STRUCTURE_TXT_MIN_COLUMNS = 3;

        #endregion

        #region インポートしたタグ情報
        // 指定したインポートファイルのタグ情報の行
        private DataTable _GlobalTagsTable;
        // 指定したインポートファイルからインポートしたデータタイプ
        private Hashtable _ImportDataTypeList;
        #endregion

        #region ICounterOwner メンバー
        /// <summary>
        /// Returns null until GetAnalyzeData has created the counter.
        /// </summary>
        Counter ICounterOwner.Counter
        {
            get
            {
                return _AnalyzeCounter;
            }
        }

        #endregion

        /// <summary>
        /// Only stores its arguments. Nothing is read until Open is called, and GetAnalyzeData
        /// needs both the table and the indexes that Open sets.
        /// </summary>
        public KEY_KETH_ImportHandler(TagDataProgressForm progDlg, KEY_KETH_TagFile File, string filepath)
        {
            this._TagFile = File;
            this._ProgressDlg = progDlg;
            this._filepath = filepath;
            this._ImportDataTypeList = new Hashtable();
        }
        // 不当な項目を取り除いてコレクションに値を格納する
        public int Open()
        {            
            // ImportTXTFile returns -1 for an empty, unreadable or badly shaped file, and that
            // code is passed straight back.
            int error = ImportTXTFile(_filepath, out _GlobalTagsTable);
            if (error != 0)
            {
                return error;               
            }


            #region 列名の文字列によるインデックスの取得と先頭行の列の最低数の確認

            // デフォルト の第1列の列名は「Module name」です。
            string[] ScopeNames = new string[] { "Module name","模块名", "模組名" ,"モジュール名","모듈명"};

            // デフォルト の第2列の列名は「Variable name」です。
            string[] TagNames = new string[] { "Variable name", "变量名", "變數名" ,"変数名","변수명"};

            // デフォルト の第3列の列名は「Data type」です。
            string[] DataTypeName = new string[] { "Data type", "数据类型", "資料類型","データ型","데이터 형" };            

            // デフォルト の第4列の列名は「Assigned devices」です。
            string[] AddressName = new string[] { "Assigned devices" ,"分配软元件" ,"分配元件","割付デバイス","할당 디바이스"};

            // KT-GW1000Eでは「Assigned devices」、KT-GW2000Eでは「Assignment destination」
            string[] AddressName2 = new string[] { "Assignment destination", "分配目标", "分配目標", "割付先", "할당 대상"};

            // デフォルト の第7列の列名は「Constant」です。
            string[] Constant = new string[] { "Constant", "常数", "常數","定数","정수" };           

            // デフォルト の第8列の列名は「Comment 1」です。
            string[] Comment = new string[] { "Comment 1", "注释 1", "注釋 1" ,"コメント1","코멘트1"};

            // Defaults are set before the header search, so each header that is not found keeps
            // its positional index.
            if (_GlobalTagsTable.Columns.Count >= KEY_KETH_GLOBAL_TAG_TXT_MIN_COLUMNS)
            {
                SetDefaultClamnIndex();               
            }
            else
            {
                // A table with fewer than eight columns gets the same -1 code as a read failure.
                return -1;
            }

            // Records whether every header was found. A miss only produces the warning below and
            // does not stop the import.
            bool bStringIndex = true;
            int nNameIndex = 0;
            // 列の見出しの文字列に依存してインデックスを取得します。
            if (GetClamnIndexFromValiableFile(ScopeNames, ScopeNames.Length, out nNameIndex))
            {
                _ScopeNameIndex = nNameIndex;                
            }
            else
            {
                bStringIndex = false;
            }           
            if (GetClamnIndexFromValiableFile(TagNames, TagNames.Length, out nNameIndex))
            {
                _TagNameIndex = nNameIndex;
            }
            else
            {
                bStringIndex = false; 
            }
            if (GetClamnIndexFromValiableFile(DataTypeName, DataTypeName.Length, out nNameIndex))
            {
                _DataTypeIndex = nNameIndex; 
            }
            else
            {
                bStringIndex = false;
            }           
            //KT-GW1000Eでは「Assigned devices」、KT-GW2000Eでは「Assignment destination」吸収
            if (GetClamnIndexFromValiableFile(AddressName, AddressName.Length, out nNameIndex))
            {
                _AddressIndex = nNameIndex;
            }
            else if (GetClamnIndexFromValiableFile(AddressName2, AddressName2.Length, out nNameIndex))
            {
                // The second set of address headers is tried only when no name in the first set
                // matches. Either set fills the same index.
                _AddressIndex = nNameIndex;
            }
            else
            {
                bStringIndex = false;
            }           
            if (GetClamnIndexFromValiableFile(Constant, Constant.Length, out nNameIndex))
            {
                _ConstantIndex = nNameIndex;
            }
            else
            {
                bStringIndex = false;
            }           
            if (GetClamnIndexFromValiableFile(Comment, Comment.Length, out nNameIndex))
            {
                _CommentIndex = nNameIndex;
            }
            else
            {
                bStringIndex = false;
            }
            if (bStringIndex == false)
            {
                // Open still returns 0 after this warning, so analysis goes on with a mix of
                // header-based and positional indexes.
                MessageBox.Show(null, "Can't found the all colmn names.\nSo,read parameters by default assigned colmn.", "Analysing Import file", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return 0; 
            #endregion
        }

        //インポートファイルから列インデックスを列の見出しで取得できなかった場合にデフォルトで取得する処理です
        private void SetDefaultClamnIndex()
        {
            // デフォルト の第1列の列名は「Module name」です。
            _ScopeNameIndex = KEY_KETH_SCOPE_NAME_DEFAULT_INDEX;
            // デフォルト の第2列の列名は「Variable name」です。
            _TagNameIndex = KEY_KETH_TAG_NAME_DEFAULT_INDEX;
            // デフォルト の第3列の列名は「Data type」です。
            _DataTypeIndex = KEY_KETH_DATA_TYPE_DEFAULT_INDEX;
            // デフォルト の第8列の列名は「Comment 1」です。「OPC UA」列がある場合は1列ずれます。
            if(_GlobalTagsTable.Columns.Contains("OPC UA")){
                // An "OPC UA" column is taken to push the comment column one place to the right.
                _CommentIndex = KEY_KETH_COMMENT_DEFAULT_INDEX+1;
            }else{
                _CommentIndex = KEY_KETH_COMMENT_DEFAULT_INDEX;   
            }          
            // デフォルト の第7列の列名は「Constant」です。
            _ConstantIndex = KEY_KETH_CONSTANT_DEFAULT_INDEX; 
            // デフォルト の第4列の列名は「Assigned devices」です。文字列で返します。
            _AddressIndex = KEY_KETH_ADDRESS_DEFAULT_INDEX;
        }

        //インポートファイルから列インデックスを取得する処理です
        private bool GetClamnIndexFromValiableFile(string[] srcArray, int nArrayLen, out int nIndexID)
        {
            // Candidates are tried in array order, and the ordinal of the first one that is a
            // column name is returned. nIndexID stays 0 on a miss, and callers ignore it then
            // because they check the return value first.
            bool blnRet = false;
            
            int i =0;
            nIndexID = 0;
            for (i =0;i<nArrayLen;i++)
            {
                if (_GlobalTagsTable.Columns.Contains(srcArray[i]) == true)
                {
                    nIndexID = _GlobalTagsTable.Columns[srcArray[i]].Ordinal;
                    blnRet = true;
                    break;
                }
            }            

            return blnRet;
        }


		//  インポートファイルから解析したタグの情報のオブジェクトとアドレスの情報のコレクションを返します
		// 
		//  out DataTypeList ：タグファイルのインポートファイルから解析した拡張データタイプ情報のコレクション                 
		//		Out TagList      ：タグファイルのインポートファイルから解析したタグ情報のコレクション
		//		Out AddressInfoList ：取り出したアドレス文字列（byts配列にしたもの）のコレクション
        public ImportLog GetAnalyzeData(out ArrayList DataTypeList, out ArrayList TagList, out ArrayList AddressInfoList)
        {
			// The out lists are always new, so a call never appends to the lists of an earlier
			// call.
			DataTypeList = new ArrayList();
			TagList = new ArrayList();
			AddressInfoList = new ArrayList();

			// A new counter is registered with the dialog before it is shown, so the dialog works
			// with this call's counter.
			_AnalyzeCounter = new Counter();
            _ProgressDlg.SetCounterOwner(this);

			_importLog = new ImportLog(ImportLog.WorkKind.Analysis, _filepath);

			_ProgressDlg.Show();
			

            // RowIdx must follow the foreach position, because Rows[RowIdx + 1] is used to peek at
            // the next row. It is advanced on the continue path as well as at the loop end.
            int RowIdx = 0; // インデックスのインクリメントをcontinueで行うので、foreach文ではない
            string ArrayStart = null; // 配列タグの開始行が入っている変数
            string ArrayEnd = null; // 配列タグの終了行が入っている変数
            // Holds the Info1 of the first element row, which the finished array tag inherits;
            // uint.MaxValue means no start has been seen.
            uint ArrayStartInfo = uint.MaxValue; // 配列タグの開始行のアドレス情報

			try
			{
				foreach (DataRow line in _GlobalTagsTable.Rows)
				{
                    // The base factory's result is cast with as, so the rest of the loop assumes
                    // the tag file creates KEY_KETH_TagInfo objects.
                    KEY_KETH_TagInfo tag_info = _TagFile.NewTagInfoHelper() as KEY_KETH_TagInfo;

                    // タグファイルから取得した文字列をタグ名に変換します
                    tag_info.Name = line.ItemArray[_TagNameIndex].ToString();
                    // Normalizes names, so "A[1].B" becomes "A(1)$B". The peeked next-row name
                    // gets the same mapping, so the prefix comparison lines up.
                    tag_info.Name = tag_info.Name.Replace('[', '(');
                    tag_info.Name = tag_info.Name.Replace(']', ')');
                    tag_info.Name = tag_info.Name.Replace('.', '$');

                    // タグファイルから取得した文字列をデータタイプ名に変換します
                    tag_info.TypeName = line.ItemArray[_DataTypeIndex].ToString().ToUpper();

                    // タグ名文字列(タグファイルから取得した文字列)よりデータ型のIDを取得します
                    tag_info.Type = GetDataType(tag_info.TypeName);
                    
                    // ここからはアドレス文字列情報を操作します アドレス文字列をBradeVelの変数キャッシュ用のバイト列に変換します
                    byte[] AdrInfo = new byte[_TagFile.GetAddressInfoSize()];

                    // base_typeが「BOOLEAN」か
					bool isBool = (_TagFile.GetBaseTypeID(tag_info.TypeName, _TagFile.DataTypes) == (uint)TypeID.BOOL);

                    // Info1 ends up as the index of the converted address in AddressInfoList. It
                    // is uint.MaxValue when the cell is empty or the conversion fails.
                    string AdrString = line.ItemArray[_AddressIndex].ToString();
                    if (string.IsNullOrEmpty(AdrString) == false)
                    {
                        // ダブルレジスタをぶち込んだときだけ R0 になる対策
                        double dummy = 0;
                        // Applies only when the rest of the text parses as a number. For example,
                        // "DR100" becomes "R100", while "DRX" is left unchanged.
                        if (AdrString.StartsWith("DR") == true && double.TryParse(AdrString.Substring(2), out dummy) == true)
                        {
                            AdrString = AdrString.Replace("DR", "R");
                        }

                        // 文字列からアドレス情報の用の変数キャッシュを作成して返します                        
                        if (_TagFile.TagStringToAddressInfo(_TagFile.Model, AdrString, out AdrInfo, isBool) != 0)
                        {
                            // キャッシュの作成に失敗したときはアドレス情報のプロセスを抜けます
                            tag_info.Info1 = uint.MaxValue;
                        }
                        else
                        {
                            // アドレス情報「AdrInfo」をアドレス情報コレクション「AddressInfoList」に追加して、analyze tagview情報（タグ情報）のInfo1に仮登録をします
                            tag_info.Info1 = (uint)AddressInfoList.Add(AdrInfo);
                        }
                    }
                    else
                    {
                        // uint.MaxValue is the same marker used when address conversion fails.
                        tag_info.Info1 = uint.MaxValue; // アドレスがないタグはuintの限界値を入れます
                    }

                    // Uses an exact, case-sensitive comparison with "TRUE". Such rows are logged
                    // as errors, are not added to TagList and skip the array grouping below.
                    if (line.ItemArray[_ConstantIndex].ToString().Equals("TRUE") == true)
					{ //  ある値で固定のタグだと判定された場合
						// ここからはerror check logへの処理をしています
                        _importLog.AddLog(ImportLog.DataKind.Tag, LogList.LogKind.Error, tag_info.Name, string.Format(KEY_KETH_TAG_Def.GetString("IMPORT_ERR_CONSTANT"), tag_info.TypeName));
                        _importLog[ImportLog.DataKind.Tag].ErrorCount++;
					}
                    else if (tag_info.Type == (uint)TypeID.UNKNOWN || KEY_KETH_TagFile.IsNonSupportedDataType(tag_info.TypeName))
					{ //  データタイプが存在しない物だと判定された場合
                        // An unknown or unsupported type logs two errors: one against the tag and
                        // one against the type name.
                        _importLog.AddLog(ImportLog.DataKind.Tag, LogList.LogKind.Error, tag_info.Name, string.Format(KEY_KETH_TAG_Def.GetString("IMPORT_ERR_UNSUPPORTED_TYPE"), tag_info.TypeName));
                        _importLog[ImportLog.DataKind.Tag].ErrorCount++;
                        _importLog.AddLog(ImportLog.DataKind.DataType, LogList.LogKind.Error, tag_info.TypeName, string.Format(KEY_KETH_TAG_Def.GetString("IMPORT_ERROR_POINTER"), tag_info.TypeName));
                        _importLog[ImportLog.DataKind.DataType].ErrorCount++;
					}
					else
                    {
                        // The scope cell must equal one of these strings exactly. Any other scope
                        // falls to the error branch at the end.
                        string[] Global_scopeNames = new string[] { "Global", "全局", "全域", "グローバル", "글로벌" };
                        string gs = line.ItemArray[_ScopeNameIndex].ToString();
                        if (Array.IndexOf(Global_scopeNames, gs) != -1)
                        {
                            string now_member_name = tag_info.Name;
                            // Strips the last subscript group, so "A(0)(1)" gives "A(0)" and
                            // "A(2)" gives "A". Rows with the same prefix are treated as one
                            // array.
                            string now_member_name_prefix = GetTagNameBeforeLastBracket(tag_info.Name);

                            // This is set false below only when the array run ends, either because
                            // the next row's prefix differs or because this is the last row.
                            bool is_array_tag = true;                            

                            // 配列の場合（名前が')'で終わる）
                            // 名前で配列の判定をしていますので、名前の最後に')'を含んだものは配列だと判定してしまいます
                            if (tag_info.Name.EndsWith(")"))
                            {
                                // 配列が開始した場合
                                if (ArrayStart == null)
                                {                                    
                                    // Only the first element row of a run sets the start name and
                                    // address. Later rows in the run keep them.
                                    ArrayStart = now_member_name;
                                    ArrayStartInfo = tag_info.Info1;
                                }

                                // 配列タグの次元を取得                            
                                ArrayList dimentions = GetDimensions(ArrayStart, ArrayStart);
                                // The dimension count comes from the start name alone, by counting
                                // the comma parts inside its last parentheses. A start such as
                                // "A(1,2,3,4,5,6,7)" is not grouped and is handled as an ordinary
                                // tag.
                                if (dimentions.Count <= KEY_KETH_ArrayInfo.MAX_ARRAY_DIM)
                                {
                                    // まだ次の行が現在の行の配列の範囲内にある場合は、処理を行わずcontinue
                                    if (RowIdx < _GlobalTagsTable.Rows.Count - 1)
                                    {
                                        // 次の行のタグ名
                                        var nextTagName = _GlobalTagsTable.Rows[RowIdx + 1].ItemArray[_TagNameIndex].ToString();
                                        // Uses the same mapping as the current row's name, so the
                                        // prefix comparison at the next check compares like with
                                        // like.
                                        nextTagName = nextTagName.Replace('[', '('); // 置換処理 角括弧を丸括弧に置き換え
                                        nextTagName = nextTagName.Replace(']', ')'); // 置換処理
                                        nextTagName = nextTagName.Replace('.', '$'); // 置換処理 ドットをドルに置き換え

                                        // ここから配列の判定
                                        // 次の行のタグ名の最後の添字より前の部分が同じなら、同じ配列の続きと判定

                                        if (now_member_name_prefix == GetTagNameBeforeLastBracket(nextTagName))
                                        {
                                            // Middle element rows are skipped without adding a
                                            // tag. Only the last row of a run produces the
                                            // combined ARRAY tag.
                                            is_array_tag = true;
                                            // 現在のタグ名の配列の添字を最後まで見るためにインクリメント
                                            RowIdx++;
                                            continue;
                                        }

                                        // 配列の続きではないので、ここで配列を終了
                                        is_array_tag = false;
                                    }
                                    else
                                    {
                                        // The last table row closes any run that is still open.
                                        if (ArrayStart != null)
                                        {
                                            // タグの配列が最後に未終了のまま残っている場合
                                            is_array_tag = false;
                                        }
                                    }

                                    // 配列の終わりだと判定した処理
                                    if (is_array_tag == false)
                                    {
                                        // 配列タグ名の終点を保存
                                        ArrayEnd = now_member_name;

                                        //配列のデータタイプを作って返す
                                        TagDataType array_tagdatatype = _TagFile.NewTagDataTypeHelper();

                                        // The name is built from the start and end rows. For INT
                                        // elements from "A(0,0)" to "A(1,2)" it becomes
                                        // "ARRAY[0..1,0..2] OF INT".
                                        string array_tagdatatype_name = "ARRAY[";
                                        array_tagdatatype.Type = (uint)(TypeID.ARRAY);
                                        array_tagdatatype.SubInfo = array_tagdatatype.CreateSubInfo(TagDataType.TypeID.ARRAY);

                                        // For STRING, SUBRANGE or ARRAY element types, the ID and
                                        // the imported name are kept as they are. Any other type
                                        // is resolved to its ID and canonical name through the tag
                                        // file.
                                        uint array_base_type = GetDataType(tag_info.TypeName);
                                        if (array_base_type == (uint)TypeID.SUBRANGE || array_base_type == (uint)TypeID.STRING || array_base_type == (uint)TypeID.ARRAY)
                                        {
                                            if (array_base_type == (uint)TypeID.STRING)
                                            {
                                                // "STRING[10]" becomes "STRING(10)". The same
                                                // converted name is used in the array type name
                                                // below.
                                                tag_info.TypeName = tag_info.TypeName.Replace('[', '(');
                                                tag_info.TypeName = tag_info.TypeName.Replace(']', ')');
                                            }

                                            array_tagdatatype.SubInfo.BaseType = array_base_type;
                                            array_tagdatatype.SubInfo.BaseTypeName = tag_info.TypeName;
                                        }
                                        else
                                        {
                                            array_tagdatatype.SubInfo.BaseType = _TagFile.GetDataTypeNo(tag_info.TypeName);
                                            array_tagdatatype.SubInfo.BaseTypeName = _TagFile.GetDataTypeName(array_tagdatatype.SubInfo.BaseType);
                                        }

                                        // The cast relies on CreateSubInfo(ARRAY) returning an
                                        // ArrayInfo. For this driver that is KEY_KETH_ArrayInfo.
                                        ArrayInfo array_tagdatatype_subinfo = (ArrayInfo)array_tagdatatype.SubInfo;

                                        // Recomputed from the start and end rows. The earlier call
                                        // used the start row on both sides and served only to
                                        // count dimensions.
                                        dimentions = GetDimensions(ArrayStart, ArrayEnd);

                                        foreach (ArrayInfo.DimensionInfo dimention_data in dimentions)
                                        {                                            
                                            array_tagdatatype_subinfo.DimensionList.Add(dimention_data);
                                        }

                                        for (int i = 0; i < dimentions.Count; i++)
                                        {
                                            ArrayInfo.DimensionInfo dimention_info = (ArrayInfo.DimensionInfo)dimentions[i];                                            
                                            // Each dimension adds "low..high", and the dimensions
                                            // are separated by commas.
                                            array_tagdatatype_name += string.Format("{0}{1}{2}", dimention_info.LowerBound, "..", dimention_info.UpperBound);

                                            if (i + 1 != dimentions.Count)
                                            {   // 次の添字がまだ存在する場合
                                                array_tagdatatype_name += ",";
                                            }
                                        }

                                        // Produces "] OF " followed by the element type name.
                                        array_tagdatatype_name += string.Format("{0} {1} {2}", ']', "OF", tag_info.TypeName);

                                        array_tagdatatype.Name = array_tagdatatype_name;

                                        // Keyed by the full name, so arrays with identical shape
                                        // and element type share one entry. The last one written
                                        // wins.
                                        _ImportDataTypeList[array_tagdatatype_name] = array_tagdatatype;

                                        // 現在の変数を配列に書き換え
                                        tag_info.Name = now_member_name_prefix;
                                        // GetDataType now finds the type just stored in
                                        // _ImportDataTypeList and returns its ARRAY type.
                                        tag_info.TypeName = array_tagdatatype_name;
                                        tag_info.Type = GetDataType(tag_info.TypeName);
                                        // 配列タグのアドレスは開始行のもの
                                        tag_info.Info1 = ArrayStartInfo;
                                        //配列の始点を初期化                                        
                                        ArrayStart = null;
                                    }
                                }
                                else
                                {
                                    //  6次元を超える配列は配列として扱わない
                                    ArrayStart = null;
                                }
                            }


                            // 型が文字列型だと判断した場合の [ ] をカッコに置換する処理                                    
                            if (tag_info.Type == (uint)TypeID.STRING)
                            {
                                // Applies to non-array STRING tags; array tags already have an
                                // ARRAY type by this point.
                                tag_info.TypeName = tag_info.TypeName.Replace('[', '(');
                                tag_info.TypeName = tag_info.TypeName.Replace(']', ')');
                            }
                            // タグ情報にコメント情報を追加し
                            tag_info.Comment = line.ItemArray[_CommentIndex].ToString();
							// Called only after Comment is assigned, since the flag is set from
							// the tag's current comment.
							tag_info.SetCommentFlag();                            

							//タグ情報のコレクション「TagList」に登録
                            TagList.Add(tag_info);
                            // 解析の成功のログを出力
                            _importLog.AddLogWithResource(ImportLog.DataKind.Tag, LogList.LogKind.Info, tag_info.Name, "XML_INFO_ANALYZE_SUCCESS");
                            // Counts one success per tag added. A whole array run counts once.
                            _importLog[ImportLog.DataKind.Tag].SuccessCount++;
						}
                        else
                        {
                            // Sets ScopeName only for the error record. The tag is not added to
                            // TagList.
                            tag_info.ScopeName = line.ItemArray[_ScopeNameIndex].ToString();

                            // スコープがグローバルではないタグはインポート出来ません。		                       
                            _importLog.AddLog(ImportLog.DataKind.Tag, LogList.LogKind.Error, gs + "." + tag_info.Name, string.Format(KEY_KETH_TAG_Def.GetString("IMPORT_ERR_GLOBAL_SCOPE"), tag_info.TypeName));
                            _importLog[ImportLog.DataKind.Tag].ErrorCount++;
						}
					}

                    // continueでヤッたらここには到達しないけど、行インクリメントしておく
                    RowIdx++;

				} // foreach (DataRow line in _GlobalTagsTable.Rows)


				///////// 
				// ここからは作成したデータタイプの処理です
                // 作ったデータタイプのコレクション「ImportDataTypeList」からデータタイプのコレクション「DataTypeList」が作られて返します
				foreach(string DataTypeName in _ImportDataTypeList.Keys)
				{
					// Every type generated during the row pass is returned and logged as a
					// success, including STRING types created by GetDataTypeString.
					TagDataType data_type_info = (TagDataType)_ImportDataTypeList[DataTypeName];
					DataTypeList.Add(data_type_info);

                    _importLog.AddLogWithResource(ImportLog.DataKind.DataType, LogList.LogKind.Info, data_type_info.Name, "XML_INFO_ANALYZE_SUCCESS");
                    _importLog[ImportLog.DataKind.DataType].SuccessCount++;
				}
			}
			catch(Exception exception)
			{
                // An exception ends the row pass early. The out lists keep whatever was added
                // before it, and the log carries the fatal error code.
                _importLog.FatalError = TagDef.GetErrorCodeFromErrorException(exception);
            }
			finally
			{				
				// The dialog is closed on both the normal path and the exception path.
				_ProgressDlg.Close();
			}
			
			// The log is returned even after a fatal error. Callers read FatalError and the counts
			// to judge the result.
			return _importLog;		
		}

        // Name = hoge(0)(1)(2) から、hoge(0)(1)までを取り出す

        private string GetTagNameBeforeLastBracket(string input)
        {
            // 最後のブラケットを見つける
            int bracketPos = input.LastIndexOf(')');
            // Cuts at the '(' that matches the last ')'. "A(0)(1)" gives "A(0)" and "A(1,2)" gives
            // "A", while a name with no ')' or no '(' before it is returned whole.
            if (bracketPos != -1)
            {
                int openBracketPos = input.LastIndexOf('(', bracketPos);
                if (openBracketPos != -1)
                {
                    return input.Substring(0, openBracketPos);
                }
            }
            return input; // ブラケットが見つからなければ元の文字列を返す
        }
        private ArrayList GetDimensions(string StartArray, string EndArray)
        {
            // Takes the text inside the last parentheses of each name, splits it on commas and
            // pairs the parts by position. A start of "A(0,2)" and an end of "A(3,5)" give 0..3
            // and 2..5. The number of dimensions follows the start name.
            ArrayList Dimensions = new ArrayList();

            // "(x,y,...)"であることを前提に添字を切り出すロジックを用意
            int pos1 = StartArray.LastIndexOf(')');
            // The +1 makes the substring begin after '(', so "A(2,3)" yields "2,3".
            int pos2 = StartArray.LastIndexOf('(') + 1;                   // '('切り出す位置がわかるように+1
            string array_tagname1 = StartArray.Substring(pos2, pos1 - pos2);        // "2,3,4"のように取得
            // 配列の終点のタグ名の添字の文字を取得するロジック
            pos1 = EndArray.LastIndexOf(')');
            pos2 = EndArray.LastIndexOf('(') + 1;                   // '('切り出す位置がわかるように+1
            string array_tagname2 = EndArray.Substring(pos2, pos1 - pos2);

            string[] dim_array_start_str = array_tagname1.Split(',');
            string[] dim_array_end_str = array_tagname2.Split(',');

            // ここからは配列のサイズを開始行と終了行から求めます
            ArrayInfo.DimensionInfo args = default(ArrayInfo.DimensionInfo);
            for (int count = 0; count < dim_array_start_str.Length; count++)
            {
                try
                {
                    args.LowerBound = int.Parse(dim_array_start_str[count]);
                    args.UpperBound = int.Parse(dim_array_end_str[count]);
                }
                catch
                {
                    // A part that is not an integer, or an end name with fewer parts, gives 0..0
                    // for that dimension instead of throwing.
                    args.LowerBound = 0;
                    args.UpperBound = 0;
                }

                Dimensions.Add(args);
            }

            return Dimensions;
        }

        // データタイプ名からデータタイプIDを返します
        private uint GetDataType(string DataTypeName)
        {
            // 基本データ型IDの数値がかえってきた場合は、その値を返します。
            uint DataTypeID = _TagFile.GetDataTypeNo(DataTypeName);
            // Lookup order is: types known to the tag file, then types generated during this
            // import, then STRING parsing.
            if (DataTypeID != (uint)TypeID.UNKNOWN)
            {
                return DataTypeID;
            }

            // 拡張データ型である場合も、コレクションに登録されているときは、Typeを返す
            if (_ImportDataTypeList.Contains(DataTypeName))
            {
                return ((TagDataType)_ImportDataTypeList[DataTypeName]).Type;
            }

            // 文字列型である場合は、データ型を作成する。
            if (DataTypeName.Length >= 7)
            {
                // STRING
                if ((DataTypeName.Substring(0, 7) == "STRING[") || (DataTypeName.Substring(0, 7) == "STRING("))
                {
                    // The name may use either brackets or parentheses; GetDataTypeString makes
                    // them parentheses before looking it up or storing it.
                    return GetDataTypeString(DataTypeName);
                }
            }

            return (uint)TypeID.UNKNOWN;
        }

        private uint GetDataTypeString(string DataTypeName)
        {
            // "STRING[10]" becomes "STRING(10)" so that both spellings map to one type name.
            DataTypeName = DataTypeName.Replace('[', '(');
            DataTypeName = DataTypeName.Replace(']', ')');
            int pos1 = DataTypeName.IndexOf('(');
            int pos2 = DataTypeName.IndexOf(')');

            // STRING[ ] ますの中には値が存在しているはずなので
            if(pos1 == -1 || pos2 == -1 || pos2 - pos1 < 2)
            {
                // At least one character must lie between the parentheses, so "STRING()" is
                // UNKNOWN.
                return (uint)TypeID.UNKNOWN;
            }

            // 同じ名前のデータ型がすでに存在していれば、
            // 新しい物をつくる必要はない
            if (_TagFile.GetDataTypeNo(DataTypeName) != (uint)TypeID.UNKNOWN)
            {
                // A type the tag file already knows is reported as STRING without registering a
                // new one.
                return (uint)TypeID.STRING;
            }

            // 同じ規格情報が登録されていたら新しく追加する必要はない
            if (_ImportDataTypeList.Contains(DataTypeName))
            {
                // Reuses the entry made by an earlier row, so each distinct length is created only
                // once.
                return (uint)TypeID.STRING;
            }

            // データ型の情報を作って新しいデータ型情報をアドする
            TagDataType data_type_info = _TagFile.NewTagDataTypeHelper();

            // The new type is stored only after its size parses. A non-numeric length leaves
            // nothing behind.
            data_type_info.Type = (uint)TypeID.STRING;
            
            data_type_info.Name = DataTypeName;
            
            try
            {
                // STRING[3]から3の部分の数字文字列を数値に変換し8倍したものを入れる
                data_type_info.DataSize = uint.Parse(DataTypeName.Substring(pos1 + 1, pos2 - (pos1 + 1)));
                // The parsed length is multiplied by 8, so "STRING(10)" gets a DataSize of 80.
                data_type_info.DataSize *= 8;
            }
            catch
            {
                // STRING[ ] ますの中の値が数値でなかったら
                return (uint)TypeID.UNKNOWN;
            }

            // Registering the type here lets the next call for the same name return early at the
            // check above.
            _ImportDataTypeList[DataTypeName] = data_type_info;

            return (uint)TypeID.STRING;
        }

        private int ImportTXTFile(string path, out DataTable table)
        {
            // The table is always created, so callers get an empty table rather than null on
            // failure.
            table = new DataTable();

            try
            {              
                // Any exception, such as a missing file or a duplicate header, is turned into -1
                // by the catch below.
                string[] lines = File.ReadAllLines(path);

                // A file with no lines at all is rejected.
                if(lines.Length < 1)
                {
                    return -1;
                }
                
                //1行目を取得
                string[] headers = lines[0].Split('\t');                              
                // The header row must split into between 3 and 64 tab-separated fields.
                if(headers.Length < KEY_KETH_STRUCTURE_TXT_MIN_COLUMNS || headers.Length > 64)
                {
                    return -1;
                }

                //取得したヘッダの文字列を加工して、datatableに追加
                foreach (string header in headers)
                {
                    // Quotes are stripped from headers only. Data cells keep any quotes they
                    // contain.
                    table.Columns.Add(header.Replace("\"", string.Empty));                    
                }

                for (int i = 1; i < lines.Length; i++)
                {
                    string[] parameter = lines[i].Split('\t');
                    // Rows with fewer than three fields, or with more fields than the header, are
                    // dropped silently. Shorter rows leave their trailing columns empty.
                    if (parameter.Length >= KEY_KETH_STRUCTURE_TXT_MIN_COLUMNS && parameter.Length <= headers.Length)
                    {
                        table.Rows.Add(parameter);
                    }                    
                }
            }
            catch
            {
                // All failures give -1, which Open passes on unchanged.
                return -1;
            }            

            return 0;
        }
	}
}
