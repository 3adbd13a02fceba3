/*
 * Supplies this driver's tag filter dialog by reusing the shared filter form and overriding only
 * its factory, so the form gets the driver's own filter control.
 */
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.KEY_KETH.TagData.Control;
using System.ComponentModel;
namespace BradeVel.Drivers.KEY_KETH.TagData.Form
{
    /// <summary>
    /// <c>KEY_KETH_FilterOptionForm</c> Class: inherited from <see cref="FilterOptionForm"/> <br/>
    /// This class implements Key_KETH device specific tag filtering GUI.
    /// </summary>
    public class KEY_KETH_FilterOptionForm : FilterOptionForm
    {
        #region WinForms Designer code

        private System.ComponentModel.IContainer components = null;


        public KEY_KETH_FilterOptionForm()
        {
            InitializeComponent();
        }
        #endregion
        #region window designer defined code
        /// <summary>
        /// Only creates the component container that Dispose later releases; no controls are added
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Override function

        /// <summary>
        /// Factory override that returns a new driver-specific filter control on each call.
        /// </summary>
        protected override FilterOptionControl NewFilterOptionControl()
        {
            return new KEY_KETH_FilterOptionControl();
        }
        #endregion
     
    }
}
