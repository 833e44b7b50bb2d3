/*
 * Starts the site: MVC with views, cookie authentication whose login and access-denied paths are
 * the sign-in form, and the default route to IndexController. Before serving, it points
 * ApplicationDbContext at the configured SQLite file and lets it create and seed its schema.
 */
using Microsoft.AspNetCore.Authentication.Cookies;
using OBNOVIK.Models;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllersWithViews();
builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme)
    .AddCookie(options =>
    {
        options.LoginPath = "/Login/Login";
        options.AccessDeniedPath = "/Login/Login";
    });

var app = builder.Build();

ApplicationDbContext.ConnectionString = app.Configuration.GetConnectionString("OBNOVIK");
ApplicationDbContext.Initialiser(app.Configuration["PremierSuperAdmin:Email"], app.Configuration["PremierSuperAdmin:Password"]);

app.UseExceptionHandler("/Home/Error");
app.UseRouting();
app.UseAuthentication();
app.UseAuthorization();

app.MapControllerRoute(
    name: "default",
    pattern: "{controller=Index}/{action=Index}/{id?}");

app.Run();
