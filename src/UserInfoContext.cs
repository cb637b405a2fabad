using Models;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace DAL
{
    /// <summary>
    /// The context over the SQLite file UserInfo.db in the working directory.
    /// </summary>
    public class UserInfoContext : DbContext
    {
        public UserInfoContext()
            : base(new SQLiteConnection("Data Source=UserInfo.db"), true)
        {
            // The SQLite EF6 provider can't create a database, so the table is created here.
            Database.SetInitializer<UserInfoContext>(null);
            Database.ExecuteSqlCommand("CREATE TABLE IF NOT EXISTS GoodFriends (Id INTEGER PRIMARY KEY AUTOINCREMENT, UserId INT NOT NULL, FriendId INT NOT NULL, Remark TEXT, IsRemoved BIT NOT NULL)");
        }

        public DbSet<GoodFriend> GoodFriends { get; set; }
    }

    /// <summary>
    /// Registers System.Data.SQLite with EF; EF finds it because it stands in the context's assembly.
    /// </summary>
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
        }
    }
}
