namespace Tutorial.Web.ViewModels.ProductClass
{
    /// <summary>
    /// A class as the class picker shows it.
    /// </summary>
    public class SimpleProductClassList
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
