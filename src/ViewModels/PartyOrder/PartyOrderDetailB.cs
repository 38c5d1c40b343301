namespace Tutorial.Web.ViewModels.PartyOrder
{
    /// <summary>
    /// One line of a party order with its product.
    /// </summary>
    public class PartyOrderDetailB
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UnitName { get; set; }
        public decimal Quantity { get; set; }
        public decimal Residue { get; set; }
    }
}
