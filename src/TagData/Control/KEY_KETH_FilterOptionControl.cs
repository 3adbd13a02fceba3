/*
 * A filter option control that disables the base scope filter checkbox when it is constructed, in
 * line with the tag edit control hiding its scope list. Its only other work is creating the
 * designer component container and disposing of it with the control.
 */
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;

namespace BradeVel.Drivers.KEY_KETH.TagData.Control
{
	/// <summary>
	/// フィルタオプションコントロール
	/// </summary>
	public class KEY_KETH_FilterOptionControl : FilterOptionControl
	{
        private System.ComponentModel.Container components = null;

		public KEY_KETH_FilterOptionControl()
		{
			InitializeComponent();

            _UseFilterScope.Enabled = false;
		}

		#region コンポーネント デザイナで生成されたコード 

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		}
		#endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }		
    }
}
