/*
 * Supplies this driver's tag import dialog by reusing the shared import form and overriding its
 * factory to create the driver's import control.
 */
using System.ComponentModel;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.KEY_KETH.TagData.Control;

namespace BradeVel.Drivers.KEY_KETH.TagData.Form
{
    /// <summary>
    /// <c>KEY_KETH_TagImportForm</c> Class: inherited from <see cref="TagImportForm"/> <br/>
    /// This class implements Key_KETH device specific tag importing GUI.
    /// </summary>
    public class KEY_KETH_TagImportForm : TagImportForm
    {
        #region Designer defined code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout of the OK/Cancel panel and of the form is suspended while resources are applied,
        /// then resumed without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KEY_KETH_TagImportForm));
            this._pnlOKCancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // KEY_KETH_TagImportForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "KEY_KETH_TagImportForm";
            this._pnlOKCancel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Constructor
        public KEY_KETH_TagImportForm()
        {
            InitializeComponent();
        }
        #endregion

        #region Override function

        /// <summary>
        /// Returns a new driver-specific import control each time it is called.
        /// </summary>
        protected override TagImportControl NewTagImportControl()
        {
            return new KEY_KETH_TagImportControl();
        }
        #endregion
    }
}
