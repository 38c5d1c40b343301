using System.Collections.Generic;
using Tutorial.Web.Models;

namespace Tutorial.Web.ViewModels.Product
{
    /// <summary>
    /// One page of the product list, with stock, and the search that made it.
    /// </summary>
    public class GetAllList
    {
        public IEnumerable<ProductList> Lists { get; set; }
        public int ClassId { get; set; }
        public string Keys { get; set; }
        public int Page { get; set; }
        public int Size { get; set; }
    }
}
