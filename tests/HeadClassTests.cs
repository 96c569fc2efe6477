using CalbeRo.Common.DB;
using CalbeRo.Interface;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Xunit;

namespace CalbeRo.Interface.Tests
{
    /// <summary>
    /// End-to-end xUnit tests of HeadClass against a real SQLite file. The constructor points
    /// CommonDataContext at a fresh temporary database, builds its tables from CalbeRo.sql and
    /// seeds one client, company and fee name. Fee, Head and Json assemble request JSON as strings,
    /// and Rows counts businesses plus fees to show whether anything was written.
    /// </summary>
    public class HeadClassTests
    {
        // 每个测试一个新的数据库文件，由 src/CalbeRo.sql 建表
        public HeadClassTests()
        {
            // Set before any context is built, so every CommonDataContext in this test uses the
            // new file; the GUID name keeps each test's file distinct.
            CommonDataContext.DataSource = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            using (var conn = new SQLiteConnection("Data Source=" + CommonDataContext.DataSource))
            {
                conn.Open();
                // The schema must be created here because CommonDataContext turns off EF's
                // initializer.
                new SQLiteCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CalbeRo.sql")), conn).ExecuteNonQuery();
            }
            using (var cdc = new CommonDataContext())
            {
                // The assertions rely on these seeds: a client matched by its full name, company
                // code SH mapping to corp-sh, and 仓储费 as the only known fee name.
                cdc.info_client.Add(new info_client_md { SHORTNAME = "华东贸易", DESCRIPTION = "上海华东贸易有限公司" });
                cdc.company.Add(new company_md { GID = "corp-sh", CODENAME = "SH" });
                cdc.code_fee.Add(new code_fee_md { NAME = "仓储费" });
                cdc.SaveChanges();
            }
        }

        /// <summary>
        /// feetype and amount are inserted unquoted, so passing "3" or "null" yields invalid fee
        /// values for the validation test.
        /// </summary>
        private static string Fee(string id, string name, string feetype = "1", string amount = "106") =>
            "{\"FEEID\":\"" + id + "\",\"ENTERDATE\":\"2026-12-01\",\"FEENAME\":\"" + name + "\",\"CUSTOMERNAME\":\"华东贸易\",\"FEETYPE\":" + feetype +
            ",\"UNITPRICE\":2.5,\"QUANTITY\":40,\"NOTAXAMOUNT\":100,\"TAXRATE\":0.06,\"TAX\":6,\"AMOUNT\":" + amount + "}";

        /// <summary>
        /// The head's GID becomes the business's BSSOURCE.
        /// </summary>
        private static string Head(string gid, string customer, params string[] fees) =>
            "{\"MBLNO\":\"MBL-" + gid + "\",\"ORDERNO\":\"WO-" + gid + "\",\"CUSTOMERNAME\":\"" + customer + "\",\"OPLBNAME\":\"仓储\",\"GID\":\"" + gid +
            "\",\"CORPCODE\":\"SH\",\"feedata\":[" + string.Join(",", fees) + "]}";

        private static string Json(string uid, params string[] heads) =>
            "{\"ac\":\"wmsfee\",\"uid\":\"" + uid + "\",\"skey\":\"\",\"optype\":\"add\",\"mdata\":[" + string.Join(",", heads) + "]}";

        private static int Rows()
        {
            using (var cdc = new CommonDataContext())
                return cdc.op_other.Count() + cdc.ch_fee.Count();
        }

        [Fact]
        public void StockFee_saves_new_business_and_fees_once()
        {
            string json = Json("wms",
                Head("H1", "上海华东贸易有限公司", Fee("F1", "仓储费"), Fee("F2", "搬运费")),
                Head("H2", "无名公司", Fee("F3", "仓储费")));

            // Heads take numbers from the list in order: H1 gets BS001 and H2 gets BS002 as
            // CUSTNO.
            var dr = HeadClass.PostInterface("wmsfee_1", new List<string> { "BS001", "BS002" }, json);

            Assert.True(dr.Success, dr.Message);
            Assert.Equal("添加成功！记录了2条业务，3条费用", dr.Message);
            using (var cdc = new CommonDataContext())
            {
                var h1 = cdc.op_other.Single(x => x.BSSOURCE == "H1");
                var h2 = cdc.op_other.Single(x => x.BSSOURCE == "H2");
                Assert.Equal(("华东贸易", "corp-sh", "BS001"), (h1.CUSTOMERNAME, h1.SALECORPID, h1.CUSTNO));
                // An unmatched customer leaves CUSTOMERNAME empty and records the posted name in
                // REMARK, without failing the request.
                Assert.Equal(("", "未识别客户[无名公司]", "BS002"), (h2.CUSTOMERNAME, h2.REMARK, h2.CUSTNO));
                var f2 = cdc.ch_fee.Single(x => x.GID == "F2");
                Assert.Equal(h1.BSNO, f2.BSNO);
                Assert.Equal("未识别费用名称[搬运费];", f2.REMARK);
                Assert.Equal(106m, cdc.ch_fee.Single(x => x.GID == "F3").AMOUNT);
            }

            // Re-posting identical data adds nothing: Rows stays at 2 businesses plus 3 fees = 5.
            var again = HeadClass.PostInterface("wmsfee_1", new List<string> { "BS003", "BS004" }, json);

            Assert.False(again.Success);
            Assert.Equal("没有需要保存的信息", again.Message);
            Assert.Equal(5, Rows());

            // 同一来源再加一条费用：费用挂到已有业务上，不另建业务
            var more = HeadClass.PostInterface("wmsfee_1", new List<string> { "BS005" },
                Json("wms", Head("H1", "上海华东贸易有限公司", Fee("F1", "仓储费"), Fee("F2", "搬运费"), Fee("F4", "仓储费"))));

            Assert.Equal("添加成功！记录了0条业务，1条费用", more.Message);
            using (var cdc = new CommonDataContext())
                Assert.Equal(cdc.op_other.Single(x => x.BSSOURCE == "H1").BSNO, cdc.ch_fee.Single(x => x.GID == "F4").BSNO);
        }

        [Fact]
        public void StockFee_checks_fee_data_before_saving()
        {
            // A single fee has FEETYPE 3 and a null AMOUNT; both messages appear together and
            // nothing is saved.
            var dr = HeadClass.PostInterface("wmsfee_1", new List<string> { "BS001" }, Json("wms", Head("H1", "华东贸易", Fee("F1", "仓储费", "3", "null"))));

            Assert.False(dr.Success);
            Assert.Contains("【FEETYPE收付方向】必须是1(应收)或2(应付);", dr.Message);
            Assert.Contains("所有数字类信息都不能为空;", dr.Message);
            Assert.Equal(0, Rows());

            // An empty uid is rejected with only that message.
            var noUser = HeadClass.PostInterface("wmsfee_1", new List<string> { "BS001" }, Json("", Head("H1", "华东贸易", Fee("F1", "仓储费"))));

            Assert.False(noUser.Success);
            Assert.Equal("【uid 用户名】不能为空", noUser.Message);
            Assert.Equal(0, Rows());
        }

        [Fact]
        public void Unknown_interface_and_bad_json_fail()
        {
            // wmsfee_2 is unknown to PostInterface, and wmsfee_1 is unknown to GetInterface.
            Assert.Equal("没有找到接口", HeadClass.PostInterface("wmsfee_2", new List<string>(), Json("wms")).Message);
            Assert.Equal("没有找到接口", HeadClass.GetInterface("wmsfee_1", null).Message);
            // Malformed JSON yields a failed result rather than an exception.
            Assert.False(HeadClass.PostInterface("wmsfee_1", new List<string>(), "{mdata:[").Success);
        }
    }
}
