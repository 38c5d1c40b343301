using System.Collections.Generic;
using Tutorial.Web.Models;

namespace Tutorial.Web.ViewModels.Company
{
    /// <summary>
    /// One page of the company list and the search that made it.
    /// </summary>
    public class GetAllList
    {
        public IEnumerable<CompanyList> Lists { get; set; }
        public string Keys { get; set; }
        public int Page { get; set; }
        public int Size { get; set; }
    }
}
