using System;
using System.Collections.Generic;
using Tutorial.Web.Data;

namespace Tutorial.Web.ViewModels.PartyOrder
{
    /// <summary>
    /// A party order's new header and lines; a line with Id 0 is added.
    /// </summary>
    public class UpdateParam
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string FrameCode { get; set; }
        public DateTime OrderDate { get; set; }
        public List<PartyOrderB> Lists { get; set; }
    }
}
