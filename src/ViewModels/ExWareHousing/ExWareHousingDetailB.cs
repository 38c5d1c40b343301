namespace Tutorial.Web.ViewModels.ExWareHousing
{
    /// <summary>
    /// One line of a goods-out order with its product.
    /// </summary>
    public class ExWareHousingDetailB
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UnitName { get; set; }
        public decimal Quantity { get; set; }
    }
}
