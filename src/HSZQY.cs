/*
 * Turns a JSON payload of business headers and their fee lines into new op_other business records
 * and ch_fee fee records. StockFee deserializes the payload into HSZQY_FEEInfo, runs InfoRight to
 * validate it, then calls DoSave. DoSave builds business records for headers whose GID is not yet
 * stored as a BSSOURCE, stamps each with a caller-supplied number, and builds fee records for fee
 * lines whose FEEID is not yet stored. It keeps only business records that some new fee points to,
 * and writes everything in one SaveChanges. Name and company lookups share one context held by the
 * HSZQY_FEEInfo instance.
 */
using CalbeRo.Common.DB;
using CalbeRo.Common.Helper;
using HcUtility.Comm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Web;
using CalbeRo.Common.ADO;

namespace CalbeRo.Interface
{
    class HSZQY
    {
        /// <summary>
        /// BSNO is a list of numbers to stamp onto newly created business records in payload order,
        /// not record keys. Any exception is returned as a failed result carrying its message,
        /// whether it comes from deserializing, validating or saving.
        /// </summary>
        public static DBResult StockFee(List<string> BSNO, string strJson)
        {
            DBResult dr = new DBResult(false);
            try
            {
                HSZQY_FEEInfo Info = JsonConvert.DeserializeObject<HSZQY_FEEInfo>(strJson);
                // Validation must pass before DoSave runs, so an invalid payload writes nothing.
                DBResult dr_Info = Info.InfoRight();
                if (!dr_Info.Success)
                    return dr_Info;
                return Info.DoSave(BSNO);
            }
            catch (Exception ee)
            {
                dr.SetErrorInfo(ee.Message);
                return dr;
            }
        }
        public class HSZQY_FEEInfo
        {
            public string ac { get; set; }
            public string uid { get; set; }
            public string skey { get; set; }
            public string optype { get; set; }
            public List<HSZQY_mdata> mdata { get; set; }
            /// <summary>
            /// 信息检查
            /// </summary>
            /// <returns></returns>
            public DBResult InfoRight()
            {
                // Problems are gathered into one message rather than stopping at the first, so a
                // caller sees every bad fee line at once. Only uid is checked among the header
                // fields.
                DBResult dr = new DBResult();
                string strErrorMessage = "";
                if (string.IsNullOrEmpty(uid)) return new DBResult(false, "【uid 用户名】不能为空");
                using CommonDataContext cdc = new CommonDataContext();

                foreach (HSZQY_mdata head in mdata)
                {
                    foreach (HSZQY_feedata feedata in head.feedata)
                    {
                        if (feedata.FEETYPE != 1 && feedata.FEETYPE != 2)
                        {
                            strErrorMessage += "【FEETYPE收付方向】必须是1(应收)或2(应付);";
                        }
                        if (feedata.UNITPRICE == null || feedata.QUANTITY == null || feedata.NOTAXAMOUNT == null || feedata.TAXRATE == null || feedata.TAX == null || feedata.AMOUNT == null)
                        {
                            strErrorMessage += "所有数字类信息都不能为空;";
                        }
                    }
                }
                if (strErrorMessage != "")
                {
                    dr.SetErrorInfo(strErrorMessage);
                }
                return dr;
            }

            #region 保存数据
            /// <summary>
            /// Each call makes a fresh GUID for BSNO, so this must run once per header; getFeeList
            /// later finds the record again through BSSOURCE, not BSNO.
            /// </summary>
            private op_other_md getOPOTHER(HSZQY_mdata head)
            {
                op_other_md m = new op_other_md();
                m.BSNO = Guid.NewGuid().ToString();
                m.BSSOURCE = head.GID;
                m.OPLB = "op_other";
                m.OPLBNAME = head.OPLBNAME;
                m.BSSTATUS = false;
                m.FEESTATUS = false;
                m.MBLNO = head.MBLNO;
                m.orderno = head.ORDERNO;
                m.ISVOU = false;
                // Formatting and reparsing drops the time part, so BSDATE and ETD hold today's
                // date at midnight, while ACCDATE is a year-month string.
                m.BSDATE = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"));
                m.ACCDATE = DateTime.Now.ToString("yyyy-MM");
                m.ETD = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"));
                m.CUSTOMERNAME = GetCustomerName(head.CUSTOMERNAME);
                // An unmatched customer leaves CUSTOMERNAME empty and keeps the sent name in
                // REMARK for later correction.
                if (m.CUSTOMERNAME == "")
                    m.REMARK = "未识别客户[" + head.CUSTOMERNAME + "]";
                m.SALECORPID = GetCorpId(head.CORPCODE);
                return m;
            }
            /// <summary>
            /// 获取其他业务列表
            /// </summary>
            /// <returns></returns>
            private List<op_other_md> getOPOTHERList()
            {
                List<op_other_md> rt = new List<op_other_md>();
                foreach (HSZQY_mdata m in mdata)
                {
                    op_other_md opother = getOPOTHER(m);
                    // A header whose GID is already stored as some op_other BSSOURCE is skipped,
                    // so resending a payload does not duplicate business records.
                    if (!业务已存在(opother))
                    {
                        rt.Add(opother);
                    }
                }
                return rt;
            }
            /// <summary>
            /// Shared by every lookup and existence check on this instance; it only reads, and the
            /// writes in DoSave go through a separate context.
            /// </summary>
            private CommonDataContext cdc_b = new CommonDataContext();
            private string GetCustomerName(string sendname)
            {
                string Rt = "";
                // Matches on either short name or description and returns the first hit's
                // SHORTNAME; with several hits the chosen one depends on database order.
                List<info_client_md> list = cdc_b.info_client.Where(x => x.SHORTNAME == sendname || x.DESCRIPTION == sendname).ToList();
                if (list == null || list.Count == 0)
                {
                    Rt = "";
                }
                else
                {
                    Rt = list[0].SHORTNAME;
                }
                return Rt;
            }
            private string GetCorpId(string codename)
            {
                string Rt = "";
                List<company_md> list = cdc_b.company.Where(x => x.CODENAME == codename).ToList();
                if (list == null || list.Count == 0)
                {
                    Rt = "";
                }
                else
                {
                    Rt = list[0].GID;
                }
                return Rt;
            }

            private bool 业务已存在(op_other_md opother)
            {
                List<op_other_md> list = cdc_b.op_other.Where(x => x.BSSOURCE == opother.BSSOURCE).ToList();
                if (list == null || list.Count == 0)
                    return false;
                else
                    return true;
            }

            private bool 费用已存在(ch_fee_md chfee)
            {
                // FEEID becomes the fee GID in getchfee, so this checks whether that fee line was
                // already stored.
                List<ch_fee_md> list = cdc_b.ch_fee.Where(x => x.GID == chfee.GID).ToList();
                if (list == null || list.Count == 0)
                    return false;
                else
                    return true;
            }
            private ch_fee_md getchfee(HSZQY_feedata feedata, string BSNO)
            {
                ch_fee_md cf = ModelHelper.getchfeeHelper();
                // The sender's fee id is reused as the primary key, which is what makes the
                // duplicate check in 费用已存在 work.
                cf.GID = feedata.FEEID;
                cf.BSNO = BSNO;
                try
                {
                    // Text that cannot be parsed as a date falls back to the current time instead
                    // of failing the fee.
                    cf.ENTERDATE = Convert.ToDateTime(feedata.ENTERDATE);
                }
                catch (Exception)
                {
                    cf.ENTERDATE = DateTime.Now;
                }
                cf.CUSTOMERNAME = GetCustomerName(feedata.CUSTOMERNAME);
                if (cf.CUSTOMERNAME == "")
                    cf.REMARK = "未识别客户[" + feedata.CUSTOMERNAME + "]";
                List<code_fee_md> list = cdc_b.code_fee.Where(x => x.NAME == feedata.FEENAME).ToList();
                if (list == null || list.Count == 0)
                {
                    cf.FEENAME = "";
                    // Appends to any customer remark, e.g. "未识别客户[A]未识别费用名称[B];" when both lookups
                    // fail.
                    cf.REMARK = cf.REMARK + "未识别费用名称[" + feedata.FEENAME + "];";
                }
                else
                {
                    cf.FEENAME = list[0].NAME;
                }
                // Amounts are copied as sent, with no check that AMOUNT equals NOTAXAMOUNT plus
                // TAX.
                cf.FEETYPE = feedata.FEETYPE;
                cf.UNITPRICE = feedata.UNITPRICE;
                cf.QUANTITY = feedata.QUANTITY;
                cf.NOTAXAMOUNT = feedata.NOTAXAMOUNT;
                cf.TAXRATE = feedata.TAXRATE;
                cf.TAX = feedata.TAX;
                cf.AMOUNT = feedata.AMOUNT;
                return cf;

            }
            /// <summary>
            /// 获取费用列表
            /// </summary>
            /// <param name="业务表List"></param>
            /// <returns></returns>
            private List<ch_fee_md> getFeeList(List<op_other_md> 业务表List)
            {
                List<ch_fee_md> rt = new List<ch_fee_md>();
                foreach (HSZQY_mdata head in mdata)
                {
                    // A header skipped by getOPOTHERList is not in the new list, so its fees
                    // attach to the business record already stored with that BSSOURCE.
                    op_other_md opother = 业务表List.FirstOrDefault(x => x.BSSOURCE == head.GID) ?? cdc_b.op_other.First(x => x.BSSOURCE == head.GID);
                    foreach (HSZQY_feedata fee in head.feedata)
                    {
                        ch_fee_md chfee = getchfee(fee, opother.BSNO);
                        if (!费用已存在(chfee))
                        {
                            rt.Add(chfee);
                        }
                    }
                }
                return rt;
            }
            public DBResult DoSave(List<string> BSNO)
            {
                DBResult rt = new DBResult();
                List<op_other_md> 业务表List = getOPOTHERList();
                int i = 0;
                // BSNO must hold at least as many entries as there are new business records; the
                // first new record gets BSNO[0], the second BSNO[1], and so on. Too few entries
                // throws, and StockFee returns the message.
                foreach (op_other_md m in 业务表List)
                {
                    m.CUSTNO = BSNO[i];
                    i++;
                }
                List<ch_fee_md> 费用表 = getFeeList(业务表List);
                // A new business record survives only if a new fee carries its BSNO. For example,
                // with headers A (new) and B (already stored), A's record is dropped if all of A's
                // fees already exist, while B's new fees are still saved against B's stored
                // record.
                if (费用表 != null && 费用表.Count > 0)
                    业务表List = 业务表List.Where(x => 费用表.Select(s => s.BSNO).Contains(x.BSNO)).ToList();
                else
                    业务表List.Clear();
                if (业务表List.Count > 0 || 费用表.Count > 0)
                {
                    using CommonDataContext cdc = new CommonDataContext();
                    // Business records and fees are added to one context and saved together, so
                    // they commit or fail as a unit.
                    if (业务表List.Count > 0) cdc.op_other.AddRange(业务表List);
                    if (费用表.Count > 0) cdc.ch_fee.AddRange(费用表);
                    cdc.SaveChanges();
                    rt.OK("添加成功！记录了" + 业务表List.Count() + "条业务，" + 费用表.Count() + "条费用");
                }
                else
                {
                    // Reached when every header and fee line in the payload is already stored.
                    rt.SetErrorInfo("没有需要保存的信息");
                }
                return rt;
            }
            #endregion
        }
        public class HSZQY_mdata
        {
            public string MBLNO { get; set; }
            public string ORDERNO { get; set; }
            /// <summary>
            /// 客户名称
            /// </summary>
            public string CUSTOMERNAME { get; set; }
            /// <summary>
            /// 业务类型名称
            /// </summary>
            public string OPLBNAME { get; set; }
            /// <summary>
            /// 父guid
            /// </summary>
            public string GID { get; set; }
            /// <summary>
            /// 市场部代码
            /// </summary>
            public string CORPCODE { get; set; }
            public List<HSZQY_feedata> feedata { get; set; }
        }
        public class HSZQY_feedata
        {
            public string FEEID { get; set; }
            public string ENTERDATE { get; set; }
            public string FEENAME { get; set; }
            public string CUSTOMERNAME { get; set; }
            public int? FEETYPE { get; set; }
            /// <summary>
            /// 计费单价
            /// </summary>
            public decimal? UNITPRICE { get; set; }
            /// <summary>
            /// 计费数量
            /// </summary>
            public decimal? QUANTITY { get; set; }
            /// <summary>
            /// 不含税金额
            /// </summary>
            public decimal? NOTAXAMOUNT { get; set; }
            /// <summary>
            /// 税率
            /// </summary>
            public decimal? TAXRATE { get; set; }
            /// <summary>
            /// 税额
            /// </summary>
            public decimal? TAX { get; set; }
            /// <summary>
            /// 价税合计
            /// </summary>
            public decimal? AMOUNT { get; set; }
        }
    }
}
