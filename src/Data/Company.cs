namespace Tutorial.Web.Data
{
    /// <summary>
    /// A supplier company that party orders are placed with.
    /// </summary>
    public class Company
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Memo { get; set; }
    }
}
