/*
 * Serves the company pages to signed-in users only, passing list searches, creation and deletion
 * through ICompanyService. Deletion first asks the service whether any order uses the company,
 * then reports the outcome to the list through a Result query value.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Tutorial.Web.Data;
using Tutorial.Web.Services.CompanyService;

namespace Tutorial.Web.Controllers
{
    [Authorize]
    public class CompanyController : Controller
    {
        private readonly ICompanyService _service;

        public CompanyController(ICompanyService service)
        {
            _service = service;
        }

        public async Task<IActionResult> Index(string keys, int page = 1, int size = 10)
        {
            var query = await _service.GetAllAsync(keys, page, size);
            return View(query);
        }

        public IActionResult GoCreate()
        {
            return View("Create");
        }

        public async Task<IActionResult> Create(Company model)
        {
            await _service.AddAsync(model);
            return RedirectToAction("Index");
        }

        public async Task<IActionResult> Delete(int id)
        {
            // A company still named on an order is kept and the list gets Result=1; an id with no
            // company still ends with Result=0.
            if (await _service.AnyOrderUseAsync(id))
            {
                return RedirectToAction("Index", new { Result = "1" });
            }
            var model = await _service.GetByIdAsync(id);
            if (model != null)
            {
                await _service.DeleteAsync(model);
            }
            return RedirectToAction("Index", new { Result = "0" });
        }
    }
}
