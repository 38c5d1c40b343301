namespace Tutorial.Web.ViewModels.WareHousing
{
    /// <summary>
    /// One line of a goods-in order with its product; Type as text.
    /// </summary>
    public class WareHousingDetailB
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UnitName { get; set; }
        public decimal Quantity { get; set; }
        public string Type { get; set; }
    }
}
