/*
 * Holds driver-wide constants, the loader for the driver's localized strings, and the IEC-style
 * name validator used for tag, data type and scope names. The validator checks the length first,
 * then the leading character, then a character rule for each kind of name, and for tag and scope
 * names the optional parenthesized index list. Once a check sets the result to false, nothing sets
 * it back to true.
 */
using System.Text.RegularExpressions;
using System.Resources;
using System.Reflection;

namespace BradeVel.Drivers.KEY_KETH.TagData
{
    public class KEY_KETH_TAG_Def
    {
        #region Enumerations & Constants
        public static readonly string KEY_KETH_FILE_EXTENSION = ".txt";

        public enum TagNameTypes { NAME_TAG, NAME_DATATYPE, NAME_SCOPE };

        /// <summary>
        /// Upper bound on the digit count of each index inside a tag name's parentheses, not on the
        /// number of indices, which is capped at 8.
        /// </summary>
        public const int MAX_ARRAY_DIM = 6;
        #endregion

        #region static functions
        /// <summary>
        /// Builds a new ResourceManager on every call, reading the TagDataString resources in this
        /// class's namespace from the executing assembly.
        /// </summary>
        public static ResourceManager GetResourceMgr()
        {
            return new ResourceManager(
                typeof(KEY_KETH_TAG_Def).Namespace + ".TagDataString",
                Assembly.GetExecutingAssembly());
        }

        public static string GetString(string name)
        {
            return GetResourceMgr().GetString(name);
        }

        public static bool IsValidIECNames(string strName, int MaxNameLength, TagNameTypes Type, bool IsUseUnicodeString)
        {
            bool ret = true;
            // Verify the name length and empty
            if ((strName == null) ||
                ((strName.Length <= 0) && Type != TagNameTypes.NAME_SCOPE) ||
                (strName.Length > MaxNameLength))
            {
                ret = false;
            }
            else if (Type == TagNameTypes.NAME_SCOPE && strName.Length == 0)
            {
                ret = true;
            }
            else
            {
                // The first character must be an ASCII letter, an underscore or a character in the
                // given CJK ideograph range; for example, "9Tag" fails here.
                Regex alphaNumAndUnder = new Regex("^[一-龥a-zA-Z_]");
                Match alphaNumAndUnderMatch = alphaNumAndUnder.Match(strName);
                if (alphaNumAndUnderMatch.Success == false)
                {
                    ret = false;
                }
                else
                {
                    if (IsUseUnicodeString == false)
                    {
                        new Regex("[\\x80-\\xFF]");
                    }

                    switch (Type)
                    {
                        case TagNameTypes.NAME_DATATYPE:
                            // Data type names listed as unsupported are rejected before the
                            // character check; after that, any character outside word characters,
                            // whitespace, brackets, comma, dot, parentheses, minus and plus
                            // rejects the name.
                            if (KEY_KETH_TagFile.IsNonSupportedDataType(strName) == true)
                            {
                                ret = false;
                                break;
                            }
                            Regex UnsupportedWordInStruct = new Regex("_?[^\\d\\w\\s\\[\\]\\,\\.\\(\\)\\-\\+]+");
                            alphaNumAndUnderMatch = UnsupportedWordInStruct.Match(strName);
                            if (alphaNumAndUnderMatch.Success == false)
                            {
                                break;
                            }
                            ret = false;
                            break;

                        case TagNameTypes.NAME_TAG:
                        case TagNameTypes.NAME_SCOPE:
                            // Verify characters are allowed alphas, num or underscore.
                            Regex alphaNumAndUnder2 = new Regex("_?[^\\d\\w\\(\\)\\$\\,]+");
                            // Tag and scope names may contain only word characters, parentheses,
                            // dollar signs and commas.
                            alphaNumAndUnderMatch = alphaNumAndUnder2.Match(strName);
                            if (alphaNumAndUnderMatch.Success == true)
                            {
                                ret = false;
                            }
                            // Uses the first '(' and the first ')'. An index list needs both, with
                            // at least one character between them. For example, "Arr(3,12)" splits
                            // into "3" and "12", both all digits and no longer than 6 digits, so
                            // it passes. "Arr()", "Arr(3" and "Arr(a)" fail, as does any list of
                            // more than 8 comma-separated indices.
                            int f = strName.IndexOf('(');
                            int e = strName.IndexOf(')');
                            if (f != -1 || e != -1)
                            {
                                if (f != -1 && e != -1 && (e - f) > 1)
                                {
                                    string[] arystr = strName.Substring(f + 1, e - f - 1).Split(',');
                                    if (arystr.Length > 8)
                                    {
                                        ret = false;
                                    }
                                    else
                                    {
                                        foreach (var item in arystr)
                                        {
                                            if (item.Length > MAX_ARRAY_DIM)
                                            {
                                                ret = false;
                                            }

                                            for (int i = 0; i < item.Length; i++)
                                            {
                                                if (item[i] < '0' || item[i] > '9')
                                                {
                                                    ret = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    ret = false;
                                }
                            }
                            break;

                        default:
                            break;
                    }
                }
            }

            return ret;
        }

       #endregion  
    }
}
