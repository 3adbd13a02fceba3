/*
 * Provides this driver's tag add and edit dialog on the shared edit form. The constructor keeps
 * the series information, the control factory hands it to the driver's edit control, and
 * Initialize runs the base setup before picking a window title from the driver's resource strings.
 */
using System.Resources;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.KEY_KETH.TagData.Control;

namespace BradeVel.Drivers.KEY_KETH.TagData.Form
{
    /// <summary>
    /// <c>KEY_KETH_EditTagForm</c> Class: inherited from <see cref="EditTagForm"/> <br/>
    /// This class implements Key_KETH device specific tag editing GUI.
    /// </summary>
    public class KEY_KETH_EditTagForm : EditTagForm
    {
        #region window designer defined code
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer components are disposed only on an explicit dispose, and the base form always
        /// gets to release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._pnlOKCancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // KEY_KETH_EditTagForm
            // 
            this.ClientSize = new System.Drawing.Size(232, 101);
            this.Name = "KEY_KETH_EditTagForm";
            this._pnlOKCancel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Member variables
        private ISeriesInformation m_iKEY_KETHSeries;
        #endregion

        #region Constructor
        public KEY_KETH_EditTagForm(ISeriesInformation iKEY_KETHSeries)
        {
            InitializeComponent();
            m_iKEY_KETHSeries = iKEY_KETHSeries;
        }
        #endregion

        #region Public functions
        /// <summary>
        /// The title is set after base.Initialize, so it replaces any caption set there; EditMode
        /// true selects the edit caption and false the add caption.
        /// </summary>
        public override void Initialize(TagFile tagFile, TagInfo tagInfo, IDriverAPIs DrvAPIs, bool EditMode)
        {
            base.Initialize(tagFile, tagInfo, DrvAPIs, EditMode);

            ResourceManager resourceMgr = KEY_KETH_TAG_Def.GetResourceMgr();
            this.Text = EditMode ?
                (resourceMgr.GetString("KEY_KETH_EditDataTypeForm_ED_VARIABLE")) :
                (resourceMgr.GetString("KEY_KETH_EditDataTypeForm_ADD_VARIABLE"));
        }
        #endregion

        #region Override function

        /// <summary>
        /// Factory override that gives each new control the series stored by the constructor.
        /// </summary>
        protected override EditTagControl NewEditTagControl()
        {
            return new KEY_KETH_EditTagControl(this.m_iKEY_KETHSeries);
        }
        #endregion
    }
}
