namespace Tutorial.Web.Data
{
    /// <summary>
    /// One product line of a party order (PId).
    /// </summary>
    public class PartyOrderB
    {
        public int Id { get; set; }
        public int PId { get; set; }
        public int ProductId { get; set; }
        public decimal Quantity { get; set; }
        public decimal Residue { get; set; }
    }
}
