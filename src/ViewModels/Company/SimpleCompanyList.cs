namespace Tutorial.Web.ViewModels.Company
{
    /// <summary>
    /// A company as the company picker shows it.
    /// </summary>
    public class SimpleCompanyList
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
