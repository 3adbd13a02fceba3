/*
 * Lets the user turn tag data on, pick tag data files and create new ones, specialising the base
 * selection control with this driver's tag forms. The base class calls the factory methods to get
 * the driver's tag list control and tag main form, both bound to the KEY_KETHSeries singleton. A
 * new file gets a unique VariableDataNN name and a global scope and is edited in a modal form. It
 * is listed and counted only once the driver tag data accepts it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.Drivers.KEY_KETH.TagData;
using BradeVel.Drivers.KEY_KETH.TagData.Control;
using BradeVel.Drivers.KEY_KETH.TagData.Form;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;

namespace BradeVel.Drivers.KEY_KETH
{
    public class KEY_KETH_SelectTagControl : BradeVel.BaseClasses.EditDriver.SelectTagControl
    {
        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.Label lblTagFile;
        public KEY_KETH_SelectTagControl()
        {
            // この呼び出しはデザイナ ドライバ プロパティ ファイルで必要です。
            InitializeComponent();
        }

        public delegate void TagDialogClosedDelegate(object sender, System.EventArgs e);

        #region プロパティ情報

        /// <summary>
        /// タグを使用するかどうか
        /// </summary>
        /// <remarks>メンバ変数 private bool _UseTagData; の代替</remarks>
        public bool UseTag
        {
            get
            {
                // Reads and writes the check box directly, so the value is whatever the box shows
                // at that moment.
                return _UseTagData.Checked;
            }
            set
            {
                _UseTagData.Checked = value;
            }
        }

        /// <summary>
        /// 現在設定されているタグ管理情報を示すタグの参照情報
        /// </summary>
        /// <remarks>メンバ変数 private UsingTagInfomation _TagInderInfo; の代替</remarks>
        public UsingTagInfomation UsingTagInfo
        {
            get
            {
                return _UsingTagInfo;
            }
            set
            {
                _UsingTagInfo = value;
            }
        }


        #endregion


        #region ファクトリメソッド

        /// <summary>
        /// メインとなるTAGリストコントロールを勝手よしなに生成する関数。
        /// </summary>
        /// <returns>メインとなるTAGリストコントロールを返す</returns>
        protected override TagMainInfoControl NewTagMainListContol()
        {
            // Both factories bind their product to the series singleton, whose current model is
            // shared with every other user of it.
            return new KEY_KETH_TagMainInfoControl(KEY_KETHSeries.Instance);
        }

        /// <summary>
        /// TAGメインフォームを生成するファクトリメソッド
        /// </summary>
        protected override TagMainInfoForm NewTagMainInfoForm()
        {
            return new KEY_KETH_TagMainInfoForm(KEY_KETHSeries.Instance);
        }


        #endregion


        #region ドライバー固有の独自実装（固有であって、オーバーロードする必要はある）


        /// <summary>
        /// 新規生成時サブルーチン
        /// </summary>
        protected override void NewClick(object sender, EventArgs e)
        {
            // Listeners of _NewClicked run before the tag file is created, even if the dialog is
            // later cancelled.
            if (_NewClicked != null)
            {
                _NewClicked(sender, e);
            }

            TagFile tagfile = _DrvTagData.NewTagFileHelper();

            tagfile.Model = _NewModel;
            tagfile.Name = CreateNewTagDataName();

            //変数スコープはグローバルで初期化しておく。
            ScopeInfo globalscop = new ScopeInfo(true);
            // Every new file starts with one global scope before the form sees it.
            tagfile.AddScopeInfo(globalscop, true);

            using (TagMainInfoForm tagWindow = NewTagMainInfoForm())
            {
                tagWindow.Initialize(_DrvProp, _DrvTagData, tagfile);

                // Only OK continues. On cancel the tag file is dropped without being registered,
                // and the using block disposes the form either way.
                if (tagWindow.ShowDialog(this.FindForm()) == DialogResult.OK)
                {
                    // If the driver tag data rejects the file, the list, the buttons and the
                    // change status stay untouched.
                    if (!_DrvTagData.SetTagFile(tagfile))
                    {
                        //表示しない。
                        return;
                    }

                     //WindowUp成功時のおまじない
                    _SelectedTagDataList.Items.Add(tagfile.Name);
                    _SelectedTagDataList.Enabled = true;
                    _EditButton.Enabled = true;
                    _SelectedTagDataList.SelectedItem = tagfile.Name;
                    

                    //ステータス設定
                    TagDataChageStatus.AddNewAddedData(tagfile.Model);//変更フラグ

                    // New is disabled once the file count reaches _MaxTagCount, which also bounds
                    // the names CreateNewTagDataName can return.
                    if (_MaxTagCount <= ((uint)(_DrvTagData.TagFiles.Count)))
                    {
                        _NewButton.Enabled = false;
                    }

                    this.ExpandWidth();//コントロールの編集

                }


            }

        }

        /// <summary>
        /// タグネイム欄の管理作業。
        /// </summary>
        /// <returns>変数群の名前</returns>
        /// <remarks>アプリによって同じ基データで違うドライバーを選択する可能性、
        /// これを式リーズする為に、シリーズを渡してやる物をprotected virtaul化
        /// 恐らくInitialize時のパラメータをファクトリメソッド生成時に注射してやれば
        /// エラー回避出来るね。
        /// </remarks>
        protected override String CreateNewTagDataName()
        {
            // Tries VariableData01, VariableData02 and so on up to _MaxTagCount, and returns the
            // first name that no existing file uses, compared without case. With files named
            // variabledata01 and VariableData02, it returns VariableData03. The 00 format pads to
            // at least two digits, so index 100 gives VariableData100. When every name is taken,
            // String.Empty is returned.
            for (long tagindex = 1; tagindex <= _MaxTagCount; tagindex++)
            {
                String localcheckname = String.Format("VariableData{0:00}", tagindex);

                System.Collections.IDictionaryEnumerator tagenumerator = _DrvTagData.TagFiles.GetEnumerator();
                bool bcheck = false;
                while (tagenumerator.MoveNext() == true)
                {
                    if (((TagFile)(tagenumerator.Value)).Name.ToUpper() == localcheckname.ToUpper())
                    {
                        bcheck = true;
                        break;
                    }
                }

                //見付かって無かったら
                if (bcheck == false)
                {
                    return localcheckname;
                }
            }
            return String.Empty;
        }


        #endregion


        #region Designer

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


        #region コンポーネント デザイナ

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KEY_KETH_SelectTagControl));
            this._TagDataGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SelectedTagDataList
            // 
            resources.ApplyResources(this._SelectedTagDataList, "_SelectedTagDataList");
            // 
            // _NewButton
            // 
            resources.ApplyResources(this._NewButton, "_NewButton");
            // 
            // _EditButton
            // 
            resources.ApplyResources(this._EditButton, "_EditButton");
            // 
            // _TagDataGroupBox
            // 
            resources.ApplyResources(this._TagDataGroupBox, "_TagDataGroupBox");
            // 
            // _UseTagData
            // 
            resources.ApplyResources(this._UseTagData, "_UseTagData");
            // 
            // KEY_KETH_SelectTagControl
            // 
            this.Name = "KEY_KETH_SelectTagControl";
            resources.ApplyResources(this, "$this");
            this._TagDataGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


        #endregion




    }
}
