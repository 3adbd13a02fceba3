/*
 * Makes the host's tag list control open this driver's own edit, import and filter forms. The
 * series information given to the constructor is passed on to each edit tag form it creates.
 */
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.KEY_KETH.TagData.Form;

namespace BradeVel.Drivers.KEY_KETH.TagData.Control
{
    /// <summary>
    /// タグ一覧コントロール：タグ編集・インポート・フィルタの各フォームをこのドライバーのものにする
    /// </summary>
    public class KEY_KETH_TagMainInfoControl : TagMainInfoControl
    {
        /// <summary>
        /// Kept only to hand to edit tag forms; every form created gets this same object.
        /// </summary>
        private ISeriesInformation m_iKEY_KETHSeries;

        public KEY_KETH_TagMainInfoControl(ISeriesInformation iKEY_KETHSeries)
        {
            m_iKEY_KETHSeries = iKEY_KETHSeries;
        }

        protected override EditTagForm NewEditTagForm()
        {
            return new KEY_KETH_EditTagForm(m_iKEY_KETHSeries);
        }

        protected override TagImportForm NewTagImportForm()
        {
            return new KEY_KETH_TagImportForm();
        }

        protected override FilterOptionForm NewFilterOptionForm()
        {
            return new KEY_KETH_FilterOptionForm();
        }
    }
}
