/*
 * Plain row for one product; ClassId refers to a product class by id only, and lists show
 * FirstName, a space and LastName together.
 */
using System;

namespace Tutorial.Web.Data
{
    /// <summary>
    /// A product, in one product class.
    /// </summary>
    public class Product
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int ClassId { get; set; }
        public string UnitName { get; set; }
        public string Memo { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
