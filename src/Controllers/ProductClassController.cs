/*
 * Lists, creates and deletes product classes through IProductClassService, and returns to the list
 * page after each change.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Tutorial.Web.Services.ProductClassService;
using Tutorial.Web.ViewModels.ProductClass;

namespace Tutorial.Web.Controllers
{
    /// <summary>
    /// Only signed-in users reach these actions.
    /// </summary>
    [Authorize]
    public class ProductClassController : Controller
    {
        private readonly IProductClassService _service;

        public ProductClassController(IProductClassService service)
        {
            _service = service;
        }

        public async Task<IActionResult> Index(string keys, int page = 1, int size = 10)
        {
            var query = await _service.GetListAsync(keys, page, size);
            return View(query);
        }

        public IActionResult GoCreate()
        {
            return View("Create");
        }

        /// <summary>
        /// The posted parameters go to the service with no checks here.
        /// </summary>
        public async Task<IActionResult> Create(CreateParam param)
        {
            await _service.CreateAsync(param);
            return RedirectToAction("Index");
        }

        public async Task<IActionResult> Delete(int id)
        {
            // A class for which FindSonAsync reports true is never deleted, and the list reopens
            // with Result "1". Otherwise the list reopens with Result "0", even when no class with
            // that id existed.
            var query = await _service.FindSonAsync(id);
            if (query == true)
            {
                return RedirectToAction("Index", new { Result = "1" });
            }
            else
            {
                var model = await _service.GetByIdAsync(id);
                if (model != null)
                {
                    await _service.DeleteAsync(model);
                }
                return RedirectToAction("Index", new { Result = "0" });
            }


        }
    }

}
