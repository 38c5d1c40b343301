using System;

namespace Tutorial.Web.Data
{
    /// <summary>
    /// A class of products.
    /// </summary>
    public class ProductClass
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Memo { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
