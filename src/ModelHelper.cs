/*
 * Returns a new ch_fee_md with null strings and amounts and ENTERDATE at DateTime.MinValue.
 */
using CalbeRo.Common.DB;

namespace CalbeRo.Common.Helper
{
    public static class ModelHelper
    {
        /// <summary>
        /// 新建费用记录
        /// </summary>
        public static ch_fee_md getchfeeHelper()
        {
            return new ch_fee_md();
        }
    }
}
