using System.Collections.Generic;
using Tutorial.Web.ViewModels.ProductClass;

namespace Tutorial.Web.ViewModels.Product
{
    /// <summary>
    /// The form of a new product and the classes to choose from.
    /// </summary>
    public class CreateParam
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int ClassId { get; set; }
        public string UnitName { get; set; }
        public string Memo { get; set; }
        public IEnumerable<SimpleProductClassList> ClassList { get; set; }
    }
}
