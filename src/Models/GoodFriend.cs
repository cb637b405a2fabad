namespace Models
{
    /// <summary>
    /// A friend row: the user, the friend and the user's remark on the friend.
    /// </summary>
    public class GoodFriend : BaseEntity
    {
        public int UserId { get; set; }

        public int FriendId { get; set; }

        public string Remark { get; set; }
    }
}
