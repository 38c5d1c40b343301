namespace Tutorial.Web.Data
{
    /// <summary>
    /// The stock quantity of one product.
    /// </summary>
    public class WareHouse
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public decimal Quantity { get; set; }
    }
}
