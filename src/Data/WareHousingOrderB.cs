namespace Tutorial.Web.Data
{
    /// <summary>
    /// One product line of a goods-in order (Pid); Type 0 comes from the party order, 1 is added.
    /// </summary>
    public class WareHousingOrderB
    {
        public int Id { get; set; }
        public int Pid { get; set; }
        public int ProductId { get; set; }
        public decimal Quantity { get; set; }
        public int Type { get; set; }
    }
}
