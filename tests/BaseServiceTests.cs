/*
 * Exercises BaseService over GoodFriend rows in UserInfo.db: adding, editing, live-row queries,
 * soft and hard removal, and removing an id that doesn't exist. Each test adds its own rows
 * through a helper. It checks results both through the service and through raw SQL, which also
 * sees soft-removed rows.
 */
using Models;
using System;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace DAL
{
    /// <summary>
    /// UserInfo.db outlives a run, so each test works on rows it adds.
    /// </summary>
    public class BaseServiceTests
    {
        private readonly BaseService<GoodFriend> service = new BaseService<GoodFriend>();

        private async Task<GoodFriend> AddAsync(string remark)
        {
            // The fixed UserId 7 and FriendId 8 let the assertions check the stored columns, while
            // the remark tells each test's rows apart.
            var friend = new GoodFriend { UserId = 7, FriendId = 8, Remark = remark };
            await service.AddAsync(friend);
            return friend;
        }

        private GoodFriend[] Stored(int id)
        {
            // The raw SQL skips the service's live-row filter, so a soft-removed row still comes
            // back. The {0} placeholder is passed to SQLite as a parameter.
            return service.DbContexts.Database.SqlQuery<GoodFriend>("SELECT * FROM GoodFriends WHERE Id = {0}", id).ToArray();
        }

        [Fact]
        public async Task AddAsync_GivesTheRowAnIdAndStoresItsValues()
        {
            var friend = await AddAsync("added");
            var read = service.GetOne(friend.Id);
            Assert.True(friend.Id > 0);
            Assert.Equal((7, 8, "added", false), (read.UserId, read.FriendId, read.Remark, read.IsRemoved));
            // Eight tasks each build their own service and add an empty row at the same time. The
            // test fails if any of these adds throws.
            await Task.WhenAll(Enumerable.Range(0, 8).Select(i => Task.Run(() => new BaseService<GoodFriend>().AddAsync(new GoodFriend()))));
        }

        [Fact]
        public async Task EditAsync_SavesTheChangedRow()
        {
            var friend = service.GetOne((await AddAsync("before")).Id);
            friend.Remark = "after";
            Assert.Equal(1, service.EditAsync(friend));
            Assert.Equal("after", service.GetOne(friend.Id).Remark);
        }

        [Fact]
        public async Task Queries_ReturnTheLiveRowsThatMatch()
        {
            // A fresh GUID remark keeps rows left by earlier runs out of the match, so only these
            // two rows are counted.
            var remark = Guid.NewGuid().ToString();
            var first = await AddAsync(remark);
            var second = await AddAsync(remark);
            Assert.Equal(new[] { first.Id, second.Id }, service.GetWhere(m => m.Remark == remark).Select(m => m.Id).OrderBy(id => id).ToArray());
            Assert.Equal(2, service.GetAll().Count(m => m.Remark == remark));
            Assert.Equal(second.Id, service.GetOne(second.Id).Id);
        }

        [Fact]
        public async Task IsRemove_HidesTheRowAndKeepsItsColumns()
        {
            var friend = await AddAsync("soft");
            Assert.Equal(1, service.IsRemove(friend.Id));
            Assert.False(service.GetAll().Any(m => m.Id == friend.Id));
            Assert.False(service.GetWhere(m => m.Id == friend.Id).Any());
            // GetOne on a soft-removed row throws instead of returning null.
            Assert.Throws<InvalidOperationException>(() => service.GetOne(friend.Id));
            var stored = Assert.Single(Stored(friend.Id));
            Assert.Equal((7, 8, "soft", true), (stored.UserId, stored.FriendId, stored.Remark, stored.IsRemoved));
        }

        [Fact]
        public async Task TrueRemoveAsync_DeletesTheRow()
        {
            var friend = await AddAsync("hard");
            Assert.Equal(1, service.TrueRemoveAsync(friend.Id));
            Assert.Empty(Stored(friend.Id));
        }

        [Fact]
        public async Task RemovesOfAMissingIdThrowAndLeaveLaterSavesWorking()
        {
            // Id -1 can't exist because AUTOINCREMENT keys start at 1, so both removes affect no
            // row and throw DbUpdateConcurrencyException.
            Assert.Throws<DbUpdateConcurrencyException>(() => service.TrueRemoveAsync(-1));
            Assert.Throws<DbUpdateConcurrencyException>(() => service.IsRemove(-1));
            // The failed removes must not leave stale state behind: the add, edit and two removes
            // that follow must each still save exactly one row.
            var friend = await AddAsync("again");
            friend.Remark = "edited";
            Assert.Equal(1, service.EditAsync(friend));
            Assert.Equal(1, service.IsRemove(friend.Id));
            Assert.Equal(1, service.TrueRemoveAsync(friend.Id));
        }
    }
}
