/*
 * Handles warehousing orders for signed-in users. It provides a date-ranged paged list and a
 * detail view built from the order header plus its product lines. It also creates orders from
 * posted lines with a status-string reply, and confirms an order by id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Tutorial.Web.Services.WareHousingService;

namespace Tutorial.Web.Controllers
{
    [Authorize]
    public class WareHousingController : Controller
    {
        private readonly IWareHousingService _service;
        private readonly UserManager<IdentityUser> _userManager;
        public WareHousingController(IWareHousingService service, UserManager<IdentityUser> userManager)
        {
            _service = service;
            _userManager = userManager;
        }
        public async Task<IActionResult> Index(DateTime beginDate, DateTime endDate, string keys, int page = 1, int size = 10)
        {
            // When neither date is bound, both equal default(DateTime), and the range becomes a
            // fixed start date through today. If only one date is missing, it is left at MinValue.
            if (endDate.Date == DateTime.MinValue.Date && beginDate.Date == DateTime.MinValue.Date)
            {
                beginDate = new DateTime(2019, 1, 1);
                endDate = DateTime.Now.Date;
            }
            var query = await _service.GetAllAsync(beginDate, endDate, keys, page, size);
            return View(query);
        }

        public IActionResult GoCreate()
        {
            return View("Create");
        }
        public async Task<IActionResult> Detail(int id)
        {
            var query = await _service.GetDetailByIdAsync(id);
            // A missing order sends the user back to the list instead of rendering an empty detail
            // page.
            if (query == null)
            {
                return RedirectToAction("Index");
            }
            var prolist = await _service.DetailAsync(id);
            return View(new ViewModels.WareHousing.WareHousingDetail
            {
                OrderCode = query.Code,
                FrameCode = query.FrameCode,
                SysCode = query.SysCode,
                CreateDate = query.CreateTime,
                CreateName = query.CreateName,
                Lists = prolist
            });
        }

        public async Task<IActionResult> Create(ViewModels.WareHousing.CreateParam param)
        {
            // Null lines answer "3", and any quantity of zero or less answers "2". Unlike party
            // orders, no code is required. Only a valid post is saved, tagged with the signed-in
            // user's name, and answered with "1".
            if (param.Lists == null)
            {
                return Content("3");
            }

            if (param.Lists.Any(x => x.Quantity <= 0))
            {
                return Content("2");
            }
            await _service.CreateAsync(_userManager.GetUserName(User), param);
            return Content("1");
        }

        public async Task<IActionResult> Confirm(int id)
        {
            await _service.Confirm(id);
            return RedirectToAction("Index");
        }
    }
}
