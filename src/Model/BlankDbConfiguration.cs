using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace FillBlank.Model
{
    /// <summary>
    /// Registers SQLite's ADO.NET provider and its Entity Framework services, which the
    /// BlankDBContext connection string names. EF finds this class in BlankContext's assembly.
    /// </summary>
    public class BlankDbConfiguration : DbConfiguration
    {
        public BlankDbConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite",
                (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
        }
    }
}
