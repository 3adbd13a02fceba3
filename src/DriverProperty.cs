/*
 * Serves as the driver's property entry point. It creates the configuration control for each GUI
 * group, answers summary and name queries, and supplies the tag data helper. NewGUI picks the
 * control class from the group, the platform bits in the driver API, tag import support and
 * whether the PLC type is tag managed. It then hands each control the shared tag manager, the
 * driver API and its group. Summary queries reuse NewGUI to build a throwaway control and ask it
 * for its summary.
 */
using System;
using System.Text;
using BradeVel.BaseClasses.EditDriver;
using System.Resources;
using System.Reflection;
using BradeVel.Drivers.KEY_KETH.TagData;
using BradeVel.Drivers.KEY_KETH.TagData.Control.VirtualMode;

namespace BradeVel.Drivers.KEY_KETH
{
    public class DriverProperty : BradeVel.BaseClasses.EditDriver.DriverProperty
    {
        public DriverProperty() :
            base()
        {

        }

        /// <summary>
        /// Control生成処理を共通化する
        /// </summary>
        /// <param name="DriverID">ドライバーハンドル</param>
        /// <param name="Group">生成したいGroup名</param>
        /// <returns>生成したGUI（IDriverControlインターフェース）を返す</returns>
        public override IDriverControl NewGUI(uint DriverID, string Group)
        {
            BradeVel.BaseClasses.EditDriver.IDriverControl igsAppDrvMain = null;
            // Unrecognised groups leave the control null, and null is returned without further
            // setup.
            if (Group == "guiportlan")
            {
                igsAppDrvMain = new PortLANControl();
            }
            else if (Group == "guimachinelan")
            {
                BradeVel.BaseClasses.EditDriver.IDriverAPIs api = DriverAPIs(DriverID);
                // IsSTET6000Series is static, so each machine-LAN control creation overwrites it
                // for every instance with the platform of the driver being built.
                if (IsSTET6000Selected(api) == true)
                {
                    IsSTET6000Series = true;
                }
                else
                {
                    IsSTET6000Series = false;
                }

                // There are four variants: the HandyGP or the standard machine-LAN screen, each
                // with or without tag support. The tag variants receive this property object and
                // its PLC code.
                if (IsHandyGPSelected(api) == true)
                {
                    if (SupportTagImport(DriverID) == true)
                    {
                        igsAppDrvMain = new MachineLANControlHGP_TAG(this,  this.MyPlcCode);
                    }
                    else
                    {
                        igsAppDrvMain = new MachineLANControlHGP();
                    }
                }
                else
                {
                    if (SupportTagImport(DriverID) == true)
                    {
                        igsAppDrvMain = new MachineLANControl_TAG(this, this.MyPlcCode);
                    }
                    else
                    {
                        igsAppDrvMain = new MachineLANControl();
                    }
                }
            }
            else if (Group == "guibitdevice"
                  || Group == "guiworddevice"
                  || Group == "guidsystemdevice"
                  || Group == "guistructuredevice")
            {
                // The model is read as a 16-bit signed value and cast to ushort for the tag check.
                // Tag-managed PLC types get the tag address control, and all others get the
                // DeviceControl list editor.
                short sModel = Convert.ToInt16(DriverAPIs(DriverID)["dev,model"]);

                if (TagManager.IsTagPLCType(GetPlcCode(DriverID), (ushort)sModel))
                {
                    // 配置しようとしているドライバーのPLC機種は、TAG管理下のPLC機種
                    igsAppDrvMain = new KEY_KETH_TagAddressControl(DriverID);
                }
                else
                {
                    // 配置しようとしているドライバーのPLC機種は、TAG管理下のPLC機種ではない
                    igsAppDrvMain = new DeviceControl(); // 旧型コントロールの生成
                }
            }

            // Every created control gets the same tag manager, the API for this driver and the
            // group name. DeviceControl compares this Group when it loads an address, so the group
            // must be set before its data exchange runs.
            if (igsAppDrvMain == null)
            {
                //  生成されたコントロールがnullならnullを返す．
                return null;
            }
            ((DriverControl)igsAppDrvMain).TagManager = this.TagManager;

            ((DriverControl)igsAppDrvMain).DriverAPIs = this.DriverAPIs(DriverID);

            ((DriverControl)igsAppDrvMain).Group = Group;

            return igsAppDrvMain;
        }

        /// <summary>
        /// 問い合わせキーに対する値を返す
        /// </summary>
        /// <param name="DriverID">ドライバーハンドル</param>
        /// <param name="Key">キー名</param>
        /// <returns>基底クラスの応答値</returns>
        public override uint InQuiry(uint DriverID, string Key)
        {
            return base.InQuiry(DriverID, Key);
        }

        /// <summary>
        /// 機種のサマリを返す
        /// </summary>
        /// <param name="DriverID">ドライバーハンドル</param>
        /// <param name="strKey">キー名</param>
        /// <returns>サマリ情報</returns>
        public override object GetPropertySummary(uint DriverID, string strKey)
        {
            // Only the two summary keys build a control, and any other key returns null. Building
            // the node summary goes through NewGUI, so it also refreshes IsSTET6000Series.
            DriverControl driver = null;

            switch (strKey)
            {
                case "[node,summary]": // 基データ
                    driver = this.NewGUI(DriverID, "guimachinelan") as DriverControl;
                    break;

                case "[lan,summary]": // ポート
                    driver = this.NewGUI(DriverID, "guiportlan") as DriverControl;
                    break;

            }

            if (driver == null)
            {
                return null;
            }
            return driver.GetSummary();
        }

        /// <summary>
        /// ドライバー名を返す
        /// </summary>
        /// <param name="DriverID">ドライバーハンドル</param>
        /// <returns>model名</returns>
        public override object GetPropertyName(uint DriverID)
        {
            String resourcename;
            ResourceManager resources;

            // The resource base name is the namespace plus .String, here
            // BradeVel.Drivers.KEY_KETH.String, looked up in the executing assembly. A new
            // ResourceManager is made on each call.
            resourcename = String.Format("{0}.String", this.GetType().Namespace);
            resources = new ResourceManager(resourcename, Assembly.GetExecutingAssembly());

            return resources.GetString("Name");
        }

        public override object GetPropertyMakerName(uint DriverID)
        {
            String resourcename;
            ResourceManager resources;

            resourcename = String.Format("{0}.String", this.GetType().Namespace);
            // Reads the same resource set as GetPropertyName, under the key MakerName.
            resources = new ResourceManager(resourcename, Assembly.GetExecutingAssembly());

            return resources.GetString("MakerName");
        }


        /// <summary>
        /// HandyGP標準で、ハンディGPが採用したかどうか判別する
        /// </summary>
        /// <param name="api">ドライバーAPI</param>
        /// <returns>ハンディが選択されていたら、trueを返す</returns>
        public static bool IsHandyGPSelected(BradeVel.BaseClasses.EditDriver.IDriverAPIs api)
        {
            // Any exception while reading or converting SelectedPlatform is caught and reported as
            // false.
            bool result = false;

            try
            {
                uint value = Convert.ToUInt32(api["SelectedPlatform"].ToString());

                // Only bit 0x20 of the platform word matters; for example, 0x21 gives true and
                // 0x01 gives false.
                if ((value & 0x20) != 0)
                {
                    result = true;
                }

            }
            catch
            {
                result = false;
            }

            return result;

        }



        #region メンバ変数

        /// <summary>
        /// Written by NewGUI for the machine-LAN group. Because it is static, it reflects whichever
        /// driver last built that control.
        /// </summary>
        public static bool IsSTET6000Series;

        #endregion

        /// <summary>
        /// 生成するプロパティに、STeT6000シリーズが選択されているかどうか判別する
        /// </summary>
        /// <param name="api">ドライバーのIDriverAPIs</param>
        /// <returns>STETシリーズが選択されていたらtrue</returns>
        public static bool IsSTET6000Selected(BradeVel.BaseClasses.EditDriver.IDriverAPIs api)
        {
            bool result = false;
            try
            {
                // 0x18000 combines bits 0x8000 and 0x10000, so either one gives true: 0x10000
                // alone gives true and 0x4000 gives false. Conversion errors again yield false.
                uint value = Convert.ToUInt32(api["SelectedPlatform"].ToString());

                // KIM専用機種設定（KIM専用だけど、STeT上で設定する機種）であるかどうかを設定を参照
                if ((value & 0x18000) != 0)
                {
                    result = true;
                }
            }
            catch
            {
                result = false;
            }
            return result;


        }

        /// <summary>
        /// Tag値管理機能に対応したドライバーのタグ値管理情報を生成して返す
        /// </summary>
        /// <returns>タグ値管理情報</returns>
        public override BradeVel.BaseClasses.EditDriver.TagData.DriverTagData NewDriverTagDataHelper()
        {
            // The helper is tied to this property object, its PLC code and the shared series
            // singleton.
            return new KEY_KETH_DriverTagData(this.MyPlcCode,
                                                    true,
                                                    this,
                                                    KEY_KETHSeries.Instance);
        }

    }
}
