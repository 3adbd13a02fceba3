/*
 * Holds the array dimension rules for this driver. It accepts from one to six dimensions and
 * passes every other check to the base ArrayInfo. A dimension's bounds are accepted only if both
 * compare within the 32-bit signed range.
 */
using System;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.Def;

namespace BradeVel.Drivers.KEY_KETH.TagData
{
    public class KEY_KETH_ArrayInfo : ArrayInfo
    {
        public const int MAX_ARRAY_DIM = 6;

        public KEY_KETH_ArrayInfo(bool UseUnicode) : base(UseUnicode){}
        protected override bool ChkDimInfoBound(DimensionInfo dinfo)
        {
			if(dinfo.LowerBound < int.MinValue || int.MaxValue < dinfo.LowerBound ||
				dinfo.UpperBound < int.MinValue || int.MaxValue < dinfo.UpperBound)
			{
                return false;
			}

            return true;
        }

        /// <summary>
        /// Returns RR_UNACTIONABLE_I for zero dimensions or for more than MAX_ARRAY_DIM, for
        /// example seven. Otherwise the result is whatever the base IsValid returns.
        /// </summary>
        public override uint IsValid()
        {
            // 次元の確認
			if(DimensionList.Count == 0 || MAX_ARRAY_DIM < DimensionList.Count){ return (uint)Def.ErrReason.RR_UNACTIONABLE_I; }

			// 本来は両方同じ内容のエラー確認であるはずだが、KEY用として用意しておく
            return base.IsValid();
        }
    }
}
