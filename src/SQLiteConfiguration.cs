/*
 * Registers the SQLite ADO.NET factory under two provider names and EF6 provider services for
 * System.Data.SQLite, so EF6 can build and run SQL over SQLite connections.
 */
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace CalbeRo.Common.ADO
{
    /// <summary>
    /// EF6 使用 SQLite 的 ADO.NET 提供程序（EF6 在本程序集中自动找到此配置）
    /// </summary>
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
        }
    }
}
