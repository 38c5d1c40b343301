/*
 * Flat product row with a split name, class and unit by name, a note, a decimal stock quantity,
 * and a real DateTime creation time.
 */
using System;

namespace Tutorial.Web.Models
{
    public class ProductList
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ClassName { get; set; }
        public string UnitName { get; set; }
        public string Memo { get; set; }
        public decimal WareHouseQty { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
