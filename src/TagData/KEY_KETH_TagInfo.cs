/*
 * Describes a single tag for this driver and adds an Address element to the shared tag import and
 * export. Importing a tag requires the address, structure members may carry one under their member
 * key, and export writes the address as text.
 */
using System.Collections;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;

namespace BradeVel.Drivers.KEY_KETH.TagData
{
    /// <summary>
    /// Class inherited from <see cref="TagInfo"/> to manage Key_KETH device tag information.
    /// </summary>
    internal class KEY_KETH_TagInfo : TagInfo
    {
        #region Member variables
        /// <summary>
        /// Element name for the address; import lookups use its upper-cased form as the key.
        /// </summary>
        public const string TAG_ADDRESS_ELEMENT = "Address";
        #endregion

        #region Constructor

        public KEY_KETH_TagInfo(bool UseUnicode)
            : base(UseUnicode)
        {
        }
        #endregion

        #region Protected function

        protected override TagInfo NewTagInfoHelper()
        {
            return new KEY_KETH_TagInfo(this.IsUseUnicodeString);
        }

        /// <summary>
        /// Validates the name as a tag name with a fixed limit of 255 characters.
        /// </summary>
        public override bool IsValidName(string strName, int MaxNameLength)
        {
            return KEY_KETH_TAG_Def.IsValidIECNames(strName, 255, KEY_KETH_TAG_Def.TagNameTypes.NAME_TAG, this.IsUseUnicodeString);
        }

        /// <summary>
        /// Fails if the base import fails or if the element list has no upper-cased Address key;
        /// otherwise the value of the address element becomes addressInfo.
        /// </summary>
        public override bool ImportHelper(Hashtable Attributes, ElementList Elements, out object addressInfo)
        {
            if (!base.ImportHelper(Attributes, Elements, out addressInfo))
            {
                return false;
            }

            if (Elements.Contains(TAG_ADDRESS_ELEMENT.ToUpper()) == false)
            {
                return false;
            }

            addressInfo = XmlTagDataReader.GetValueFromElementData(Elements[TAG_ADDRESS_ELEMENT.ToUpper()]);
            return true;
        }

        protected override bool ImportAdditionalMemInfo(XmlTagDataReader xmlReader, ElementList Elements, string MemberKey, out object addressInfo)
        {
            addressInfo = null;
            // Member addresses are keyed by the member key and the element name, upper-cased; for
            // example, member key "m1" looks up "M1/ADDRESS".
            string elem_key = string.Format("{0}/{1}", MemberKey, TAG_ADDRESS_ELEMENT);
            if (Elements.Contains(elem_key.ToUpper()) == false)
            {
                return false;
            }
            addressInfo = XmlTagDataReader.GetValueFromElementData(Elements[elem_key.ToUpper()]);
            return true;
        }

        protected override void ExportAddressInfo(XmlTagDataWriter xmlWriter, object addressInfo)
        {
            // The address is passed as text; a non-string object becomes null through the as cast.
            xmlWriter.WriteElementString(TAG_ADDRESS_ELEMENT, addressInfo as string);
        }
        #endregion
    }
}
