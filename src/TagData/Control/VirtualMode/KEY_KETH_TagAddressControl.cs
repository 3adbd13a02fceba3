/*
 * Lets the user pick a device address from the tags of the tag file for the model in setting
 * dev,model. Loading lists that file's tag names and selects the stored dev,address, and saving
 * writes the selected name back.
 */
using System;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.KEY_KETH.TagData.Control.VirtualMode
{
    /// <summary>
    /// タグアドレスコントロール：機種のタグファイルのタグを一覧し、選んだタグ名をアドレスとする
    /// </summary>
    public class KEY_KETH_TagAddressControl : DriverControl
    {
        private uint _DriverID;
        private ListBox _TagList;

        public KEY_KETH_TagAddressControl(uint DriverID)
        {
            _DriverID = DriverID;
            _TagList = new ListBox();
            _TagList.Name = "_TagList";
            _TagList.Dock = DockStyle.Fill;
            this.Controls.Add(_TagList);
            this.Size = new System.Drawing.Size(300, 200);
        }

        public override uint DoDataExchange(bool bSave)
        {
            if (bSave)
            {
                // タグが選ばれていなければ保存しない
                if (_TagList.SelectedItem == null)
                {
                    // Host.Accept treats any nonzero result as a refusal and then writes neither
                    // the settings nor the tag files.
                    return uint.MaxValue;
                }
                m_api["dev,address"] = _TagList.SelectedItem;
                return 0;
            }

            // A model above 32767 makes Convert.ToInt16 throw OverflowException instead of
            // wrapping, and a missing setting gives model 0.
            ushort usModel = (ushort)Convert.ToInt16(m_api["dev,model"]);
            TagFile file = TagManager.GetTagFile(usModel);
            // Clearing comes before the null check, so a model without a tag file leaves an empty
            // list, and a later save then fails for lack of a selection.
            _TagList.Items.Clear();
            if (file == null)
            {
                return uint.MaxValue;
            }
            foreach (TagInfo info in file.AllTags)
            {
                _TagList.Items.Add(info.Name);
            }
            // After the clear nothing is selected, so an address that is not one of the tag names,
            // or no address, leaves the list without a selection.
            _TagList.SelectedItem = m_api["dev,address"] as string;
            return 0;
        }
    }
}
