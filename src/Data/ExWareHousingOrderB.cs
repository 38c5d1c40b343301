namespace Tutorial.Web.Data
{
    /// <summary>
    /// One product line of a goods-out order (Pid).
    /// </summary>
    public class ExWareHousingOrderB
    {
        public int Id { get; set; }
        public int Pid { get; set; }
        public int ProductId { get; set; }
        public decimal Quantity { get; set; }
    }
}
