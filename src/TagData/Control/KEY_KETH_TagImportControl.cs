/*
 * Plugs this driver's variable list file into the host's tag import screen. The base control asks
 * for the file extension and then for an analysis of the chosen file, which KEY_KETH_ImportHandler
 * opens and turns into data type, tag and address lists plus an import log.
 */
using System.Collections;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;

namespace BradeVel.Drivers.KEY_KETH.TagData.Control
{
    /// <summary>
    /// タグインポートコントロール：変数リストファイルを KEY_KETH_ImportHandler で解析する
    /// </summary>
    public class KEY_KETH_TagImportControl : TagImportControl
    {
        protected override string ImportFileExtension
        {
            get { return KEY_KETH_TAG_Def.KEY_KETH_FILE_EXTENSION; }
        }

        protected override ImportLog AnalyzeImportFile(TagFile file, string path, TagDataProgressForm progress, out ArrayList DataTypeList, out ArrayList TagList, out ArrayList AddressInfoList)
        {
            // Every out parameter must be set before the early return below, so all three lists
            // start as null and stay null when the file is rejected.
            DataTypeList = TagList = AddressInfoList = null;

            // The cast requires the base control to pass a KEY_KETH_TagFile; any other TagFile
            // throws InvalidCastException here.
            KEY_KETH_ImportHandler handler = new KEY_KETH_ImportHandler(progress, (KEY_KETH_TagFile)file, path);
            // 読めないファイル、列数の足りないファイルは取り込まない
            if (handler.Open() != RETURN_CODE.SUCCESS)
            {
                return null;
            }
            return handler.GetAnalyzeData(out DataTypeList, out TagList, out AddressInfoList);
        }
    }
}
