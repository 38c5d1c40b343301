/*
 * Product operations for ProductController. GetAllAsync filters by class and keywords, with paging
 * that defaults to page 1 and size 10. AnyOrderUseAsync gates deletion, and GetProductList feeds
 * the JSON picker.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Tutorial.Web.Data;
using Tutorial.Web.Models;
using Tutorial.Web.ViewModels.Product;

namespace Tutorial.Web.Services.ProductService
{
    public interface IProductService
    {
        Task<GetAllList> GetAllAsync(int classId,string keys,int page = 1,int size = 10);

        Task<Product> GetByIdAsync(int id);

        Task CreateAsync(CreateParam param);

        Task UpdateAsync(Product model);

        Task DeleteAsync(Product model);

        Task<IEnumerable<Product>> GetProductList(string keys, int page, int size);

        Task<bool> AnyOrderUseAsync(int id);
    }
}
