/*
 * Serves the party order pages and JSON endpoints for signed-in users. It delegates storage and
 * queries to IPartyOrderService and loads the company dropdown from ICompanyService. The list
 * actions fill in a date range before querying. Create checks the posted lines and answers with a
 * short status string rather than a view. Detail joins a header lookup with its product lines into
 * one view model.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Tutorial.Web.Services.CompanyService;
using Tutorial.Web.Services.PartyOrderService;

namespace Tutorial.Web.Controllers
{
    /// <summary>
    /// Every action requires an authenticated user, and Create relies on this to read the creator's
    /// user name.
    /// </summary>
    [Authorize]
    public class PartyOrderController : Controller
    {
        private readonly IPartyOrderService _service;
        private readonly ICompanyService _companyService;
        private readonly UserManager<IdentityUser> _userManager;
        public PartyOrderController(UserManager<IdentityUser> userManager, IPartyOrderService service,ICompanyService companyService)
        {
            _userManager = userManager;
            _service = service;
            _companyService = companyService;
        }
        public async Task<IActionResult> Index(DateTime beginDate, DateTime endDate, string keys, int page = 1, int size = 10)
        {
            // Unbound DateTime parameters arrive as default(DateTime), so both dates equal
            // MinValue only when the caller gave neither. The range then runs from a fixed start
            // date through today. If only one date is given, the other stays at MinValue and is
            // passed on unchanged.
            if (endDate.Date == DateTime.MinValue.Date && beginDate.Date == DateTime.MinValue.Date)
            {
                beginDate = new DateTime(2019, 1, 1);
                endDate = DateTime.Now.Date;
            }
            var query = await _service.GetAllAsync(beginDate, endDate, keys, page, size);
            return View(query);
        }
        public async Task<IActionResult> GoCreate()
        {
            var model = new ViewModels.PartyOrder.CreateParam();
            model.CompanyLists = await _companyService.CompanyList();
            return View("Create", model);
        }
        public async Task<IActionResult> Delete(int id)
        {
            var model = await _service.GetByIdAsync(id);
            // An unknown id is ignored, and the user is still sent back to the list.
            if (model != null)
            {
                await _service.Delete(model);
            }
            return RedirectToAction("Index");
        }
        public async Task<IActionResult> Create(ViewModels.PartyOrder.CreateParam param)
        {
            // The checks run in order and the first failure wins. A blank code gives "2", missing
            // lines give "4", and any quantity of zero or less gives "3". Only a fully valid post
            // is saved and answered with "1". For example, a post with a code but no lines returns
            // "4" without calling the service.
            if (string.IsNullOrWhiteSpace(param.Code))
            {
                return Content("2");
            }
            if (param.Lists == null)
            {
                return Content("4");
            }
            if (param.Lists.Any(x => x.Quantity <= 0))
            {
                return Content("3");
            }
            await _service.CreateAsync(_userManager.GetUserName(User), param);
            return Content("1");
        }
        public async Task<IActionResult> Detail(int id)
        {
            var query = await _service.GetDetailByIdAsync(id);
            if (query == null)
            {
                return RedirectToAction("Index");
            }
            // The header and its product lines come from two separate service calls, and the view
            // needs both.
            var prolist = await _service.Detail(id);
            return View(new ViewModels.PartyOrder.PartyOrderDetail
            {
                Code = query.Code,
                FrameCode = query.FrameCode,
                SystemCode = query.SysCode,
                OrderDate = query.OrderDate,
                CreateDate = query.CreateTime,
                CreateName = query.CreateName,
                Lists = prolist
            });
        }
        /// <summary>
        /// Fills in the same default range as Index, but returns JSON and pages six rows by default
        /// instead of ten.
        /// </summary>
        public async Task<IActionResult> GetPartyOrderList(DateTime beginDate, DateTime endDate, string keys, int page = 1,int size = 6)
        {
            if (endDate.Date == DateTime.MinValue.Date && beginDate.Date == DateTime.MinValue.Date)
            {
                beginDate = new DateTime(2019, 1, 1);
                endDate = DateTime.Now.Date;
            }
            var query = await _service.GetPartyOrderList(beginDate, endDate, keys, page,size);
            return Json(query);
        }
        public async Task<IActionResult> GetPartyOrderProduct(int id) {
            var pro = await _service.Detail(id);
            return Json(pro);
        }
    }
}
