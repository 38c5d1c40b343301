/*
 * Pairs one product id with a decimal quantity.
 */
namespace Tutorial.Web.Models
{
    public class UpdateWareHouseList
    {
        public int ProductId { get; set; }
        public decimal Quantity { get; set; }
    }
}
