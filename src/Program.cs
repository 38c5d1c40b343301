/*
 * Wires the app together: a SQLite-backed DataContext, default Identity storing its users in that
 * same context, MVC views plus Razor Pages for the Identity UI, and one scoped Ef service per
 * feature interface. The schema is created once before the pipeline runs, and a bare path falls to
 * the party order list.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Tutorial.Web.Data;
using Tutorial.Web.Services.CompanyService;
using Tutorial.Web.Services.ExWareHousingService;
using Tutorial.Web.Services.PartyOrderService;
using Tutorial.Web.Services.ProductClassService;
using Tutorial.Web.Services.ProductService;
using Tutorial.Web.Services.WareHouseService;
using Tutorial.Web.Services.WareHousingService;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddDbContext<DataContext>(options =>
    options.UseSqlite(builder.Configuration.GetConnectionString("DefaultConnection")));
builder.Services.AddDefaultIdentity<IdentityUser>().AddEntityFrameworkStores<DataContext>();
builder.Services.AddControllersWithViews();
builder.Services.AddRazorPages();

builder.Services.AddScoped<ICompanyService, CompanyEfService>();
builder.Services.AddScoped<IExWareHousingService, ExWareHousingEfService>();
builder.Services.AddScoped<IPartyOrderService, PartyOrderEfService>();
builder.Services.AddScoped<IProductClassService, ProductClassEfService>();
builder.Services.AddScoped<IProductService, ProductEfService>();
builder.Services.AddScoped<IWareHouseService, WareHouseEfService>();
builder.Services.AddScoped<IWareHousingService, WareHousingEfService>();

var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    // EnsureCreated builds every table from the model when the database does not exist yet, with
    // no migrations. The scope is disposed, so this context lives only for this step.
    scope.ServiceProvider.GetRequiredService<DataContext>().Database.EnsureCreated();
}

app.MapStaticAssets();
app.UseRouting();
// Authentication must run before authorization so the [Authorize] controllers see the signed-in
// user.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllerRoute("default", "{controller=PartyOrder}/{action=Index}/{id?}");
app.MapRazorPages();

app.Run();

public partial class Program { }
