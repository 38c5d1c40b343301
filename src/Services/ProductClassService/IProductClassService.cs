/*
 * Product class operations: paged search, create, lookup and delete. FindSonAsync is checked by
 * ProductClassController before deleting, and ClassList fills the product create form.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Tutorial.Web.Data;
using Tutorial.Web.ViewModels.ProductClass;

namespace Tutorial.Web.Services.ProductClassService
{
    public interface IProductClassService
    {
        Task<GetAllList> GetListAsync(string keys,int page, int size);
        Task CreateAsync(CreateParam param);
        Task<ProductClass> GetByIdAsync(int id);
        Task DeleteAsync(ProductClass model);
        Task<bool> FindSonAsync(int id);
        Task<IEnumerable<SimpleProductClassList>> ClassList();
    }
}
