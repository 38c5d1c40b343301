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
        private readonly IProductClassService _service2;
        private readonly IProductService _service;
        public ProductController(IProductService service,IProductClassService service2)
        {
            _service = service;
            _service2 = service2;
        }

        public async Task<IActionResult> Index(int classId,string keys,int page = 1, int size = 10)
        {
            var query = await _service.GetAllAsync(classId, keys, page, size);
            return View(query);
        }

        public async Task<IActionResult> GoCreate()
        {
            var modle = new CreateParam();
            modle.ClassList = await _service2.ClassList();
            return View("Create", modle);
        }
        public async Task<IActionResult> Delete(int id)
        {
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

        public async Task<IActionResult> GetProductList(string keys, int page = 1, int size = 6)
        {
            var query = await _service.GetProductList(keys, page, size);
            return Json(query);
        }
    }
}
