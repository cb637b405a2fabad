namespace Models
{
    /// <summary>
    /// The key and soft-delete flag that every row handled by BaseService carries.
    /// </summary>
    public class BaseEntity
    {
        public int Id { get; set; }

        public bool IsRemoved { get; set; }
    }
}
