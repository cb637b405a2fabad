/*
 * Inherits BaseService's GoodFriend add, edit, delete and live-row queries without changes.
 */
using Models;

namespace DAL
{
    internal class GoodFriendService : BaseService<GoodFriend>
    {
    }
}
