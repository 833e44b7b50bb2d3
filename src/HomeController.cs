/*
 * Serves the home, privacy and error pages. The response-cache settings on Error forbid any cache
 * from storing the error page.
 */
using OBNOVIK.Models;
using Microsoft.AspNetCore.Mvc;
using OBNOVIK.Models.Ressource;

namespace OBNOVIK.Controllers;

public class HomeController : Controller
{
    public IActionResult Index()
    {
        return View();
    }

    public IActionResult Privacy()
    {
        return View();
    }

    [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
    public IActionResult Error()
    {
        return View();
    }
}
