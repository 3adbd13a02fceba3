/*
 * A tag main info form that carries the series object from its constructor into
 * NewTagMainInfoControl. The base form uses that factory to create the driver's own main info
 * control, built with the same series object.
 */
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.KEY_KETH.TagData.Control;

namespace BradeVel.Drivers.KEY_KETH.TagData.Form
{
    public class KEY_KETH_TagMainInfoForm : TagMainInfoForm
	{
        #region デザイナが生成したコード

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
		    if( disposing && components != null )
		    {
		        components.Dispose();
		    }
			base.Dispose( disposing );
		}

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KEY_KETH_TagMainInfoForm));
			this._pnlOKCancel.SuspendLayout();
			this.SuspendLayout();
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "KEY_KETH_TagMainInfoForm";
			this._pnlOKCancel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		public KEY_KETH_TagMainInfoForm(ISeriesInformation iKEY_KETHSeries)
		{
			InitializeComponent();
			m_iKEY_KETHSeries = iKEY_KETHSeries;
		}

		/// <summary>
		/// Set only in the constructor, after InitializeComponent, and read by the factory method.
		/// </summary>
		ISeriesInformation m_iKEY_KETHSeries;

		protected override TagMainInfoControl NewTagMainInfoControl()
		{
			return new BradeVel.Drivers.KEY_KETH.TagData.Control.KEY_KETH_TagMainInfoControl(m_iKEY_KETHSeries);
		}
    }
}
