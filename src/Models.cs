/*
 * Entity classes mapped by table name, each with a single string key. op_other_md is a business
 * record and ch_fee_md its fees, linked by equal BSNO values; the other three hold client, company
 * and fee-name reference rows.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CalbeRo.Common.DB
{
    /// <summary>
    /// 其他业务
    /// </summary>
    [Table("op_other")]
    public class op_other_md
    {
        [Key]
        public string BSNO { get; set; }
        public string CUSTNO { get; set; }
        /// <summary>
        /// Tests find a business by BSSOURCE, the GID of its source head, and expect a repeated
        /// source to reuse the same business.
        /// </summary>
        public string BSSOURCE { get; set; }
        public string OPLB { get; set; }
        public string OPLBNAME { get; set; }
        public bool BSSTATUS { get; set; }
        public bool FEESTATUS { get; set; }
        public string MBLNO { get; set; }
        public string orderno { get; set; }
        public bool ISVOU { get; set; }
        /// <summary>
        /// DateTime here is non-nullable, so an unset value is DateTime.MinValue rather than NULL.
        /// </summary>
        public DateTime BSDATE { get; set; }
        public string ACCDATE { get; set; }
        public DateTime ETD { get; set; }
        public string CUSTOMERNAME { get; set; }
        public string REMARK { get; set; }
        public string SALECORPID { get; set; }
    }

    /// <summary>
    /// 费用
    /// </summary>
    [Table("ch_fee")]
    public class ch_fee_md
    {
        [Key]
        public string GID { get; set; }
        public string BSNO { get; set; }
        public DateTime ENTERDATE { get; set; }
        public string CUSTOMERNAME { get; set; }
        public string REMARK { get; set; }
        public string FEENAME { get; set; }
        /// <summary>
        /// Nullable numbers allow NULL columns; tests expect a FEETYPE other than 1 (receivable) or
        /// 2 (payable) to be rejected.
        /// </summary>
        public int? FEETYPE { get; set; }
        public decimal? UNITPRICE { get; set; }
        public decimal? QUANTITY { get; set; }
        public decimal? NOTAXAMOUNT { get; set; }
        public decimal? TAXRATE { get; set; }
        public decimal? TAX { get; set; }
        public decimal? AMOUNT { get; set; }
    }

    /// <summary>
    /// 客户
    /// </summary>
    [Table("info_client")]
    public class info_client_md
    {
        [Key]
        public string SHORTNAME { get; set; }
        public string DESCRIPTION { get; set; }
    }

    /// <summary>
    /// 公司
    /// </summary>
    [Table("company")]
    public class company_md
    {
        [Key]
        public string GID { get; set; }
        /// <summary>
        /// Tests expect a posted CORPCODE to be matched against CODENAME and the row's GID to be
        /// stored as SALECORPID.
        /// </summary>
        public string CODENAME { get; set; }
    }

    /// <summary>
    /// 费用名称
    /// </summary>
    [Table("code_fee")]
    public class code_fee_md
    {
        /// <summary>
        /// Tests expect a fee name missing from this table to be noted in that fee's REMARK.
        /// </summary>
        [Key]
        public string NAME { get; set; }
    }
}
