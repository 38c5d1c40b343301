namespace Tutorial.Web.ViewModels.ProductClass
{
    /// <summary>
    /// The form of a new product class.
    /// </summary>
    public class CreateParam
    {
        public string ClassName { get; set; }
        public string Memo { get; set; }
    }
}
