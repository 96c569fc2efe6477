/*
 * Entity Framework 6 context over the SQLite file named by the static DataSource, read each time a
 * context is constructed. It maps five entity sets onto existing tables and never creates or
 * changes the schema itself.
 */
using System.Data.Entity;
using System.Data.SQLite;

namespace CalbeRo.Common.DB
{
    /// <summary>
    /// 数据库上下文
    /// </summary>
    public class CommonDataContext : DbContext
    {
        /// <summary>
        /// 数据库文件，默认为工作目录下的 CalbeRo.db
        /// </summary>
        public static string DataSource = "CalbeRo.db";

        static CommonDataContext()
        {
            // A null initializer stops EF from creating or checking the database, so the tables
            // must already exist.
            Database.SetInitializer<CommonDataContext>(null);
        }

        /// <summary>
        /// Passing true hands the connection to the context, which disposes it along with itself.
        /// </summary>
        public CommonDataContext() : base(new SQLiteConnection("Data Source=" + DataSource), true) { }

        public DbSet<op_other_md> op_other { get; set; }
        public DbSet<ch_fee_md> ch_fee { get; set; }
        public DbSet<info_client_md> info_client { get; set; }
        public DbSet<company_md> company { get; set; }
        public DbSet<code_fee_md> code_fee { get; set; }
    }
}
