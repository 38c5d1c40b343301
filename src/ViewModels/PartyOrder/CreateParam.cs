using System;
using System.Collections.Generic;
using Tutorial.Web.Data;
using Tutorial.Web.ViewModels.Company;

namespace Tutorial.Web.ViewModels.PartyOrder
{
    /// <summary>
    /// The form of a new party order with its lines, and the companies to choose from.
    /// </summary>
    public class CreateParam
    {
        public string Code { get; set; }
        public string FrameCode { get; set; }
        public DateTime OrderDate { get; set; }
        public int CompanyId { get; set; }
        public List<PartyOrderB> Lists { get; set; }
        public IEnumerable<SimpleCompanyList> CompanyLists { get; set; }
    }
}
