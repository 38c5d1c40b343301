using System.Collections.Generic;
using Tutorial.Web.Models;

namespace Tutorial.Web.ViewModels.ProductClass
{
    /// <summary>
    /// One page of the product class list and the search that made it.
    /// </summary>
    public class GetAllList
    {
        public IEnumerable<ProductClassList> Lists { get; set; }
        public string Keys { get; set; }
        public int Page { get; set; }
        public int Size { get; set; }
    }
}
