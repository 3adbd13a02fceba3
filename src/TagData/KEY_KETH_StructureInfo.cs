/*
 * Checks whether a structure's member list can be built for this driver. The list must have
 * between 1 and 65535 members, each with a valid IEC name of at most 255 characters and no name
 * repeated. Members are checked in list order, and the first failing member is returned with its
 * reason.
 */
using System;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.Def;

namespace BradeVel.Drivers.KEY_KETH.TagData
{
    public class KEY_KETH_StructureInfo : StructureInfo
    {
		public KEY_KETH_StructureInfo(bool UseUnicode) : base(UseUnicode) { }

		/// <summary>
		/// structinfoの情報から、構造体として作れるかどうかを判断します
		/// </summary>
		/// <returns>
		/// enumのErrReason
		/// </returns>
		public override uint IsValid(out TagInfo error_member)
		{
			error_member = null;

			// Zero members or more than 65535 fails before any member is examined, and
			// error_member stays null.
			if(MemberList.Count < 1 || 65535 < MemberList.Count){ return (uint)Def.ErrReason.RR_UNACTIONABLE_I; }

			//表示名重複チェック用
            System.Collections.ArrayList _tagNameCheckTbl = new System.Collections.ArrayList();

			// The name check runs before the duplicate check, so an invalid repeated name is
			// reported as RR_INVALID_NAME_I.
			foreach(TagInfo member in MemberList)
			{
				// 要素名のIsValidチェック
				if(KEY_KETH_TAG_Def.IsValidIECNames(member.Name, 255, KEY_KETH_TAG_Def.TagNameTypes.NAME_TAG, IsUseUnicodeString) == false)
				{
					error_member = member;
					return (uint)(Def.ErrReason.RR_INVALID_NAME_I);
				}

				// ここから同じ名前があるか見てる
				// 同じ名前があったらNG
				if(_tagNameCheckTbl.Contains(member.Name))
				{
                    error_member = member;
                    return (uint)Def.ErrReason.RR_SAME_NAME_I;
				}

                // Names are compared exactly and case-sensitively, so "a" and "A" count as
                // different members.
                _tagNameCheckTbl.Add(member.Name);
			}

			return (uint)Def.ErrReason.RR_SUCCESS;
		}
	}
}
