/*
 * Manages products for signed-in users. It offers a paged list filtered by class and keywords, a
 * create form filled with the class list, deletion that is blocked while orders use the product,
 * and a JSON product picker.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Tutorial.Web.Services.ProductClassService;
using Tutorial.Web.Services.ProductService;
using Tutorial.Web.ViewModels.Product;

namespace Tutorial.Web.Controllers
{
    [Authorize]
    public class ProductController : Controller
    {
        private readonly IProductClassService _productClassService;
        private readonly IProductService _service;
        public ProductController(IProductService service,IProductClassService productClassService)
        {
            _service = service;
            _productClassService = productClassService;
        }

        public async Task<IActionResult> Index(int classId,string keys,int page = 1, int size = 10)
        {
            var query = await _service.GetAllAsync(classId, keys, page, size);
            return View(query);
        }

        public async Task<IActionResult> GoCreate()
        {
            var model = new CreateParam();
            // The create form needs the class list for its dropdown, so the list is loaded before
            // the view is rendered.
            model.ClassList = await _productClassService.ClassList();
            return View("Create", model);
        }
        public async Task<IActionResult> Delete(int id)
        {
            // A product that AnyOrderUseAsync reports as used is kept, and the list reopens with
            // Result "1". Otherwise the product is deleted if found and Result "0" is sent,
            // including when the id matches nothing.
            var query = await _service.AnyOrderUseAsync(id);
            if (query)
            {
                return RedirectToAction("Index", "Product", new { Result = "1" });
            }
            else
            {
                var model = await _service.GetByIdAsync(id);
                if (model != null)
                {
                    await _service.DeleteAsync(model);
                }
                return RedirectToAction("Index", "Product", new { Result = "0" });
            }
        }

        public async Task<IActionResult> Create(CreateParam param)
        {
            await _service.CreateAsync(param);
            return RedirectToAction("Index");
        }

        /// <summary>
        /// This JSON variant pages six rows by default instead of the list page's ten.
        /// </summary>
        public async Task<IActionResult> GetProductList(string keys, int page = 1, int size = 6)
        {
            var query = await _service.GetProductList(keys, page, size);
            return Json(query);
        }
    }
}
