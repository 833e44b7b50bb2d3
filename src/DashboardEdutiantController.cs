/*
 * Serves the student dashboard view, reachable only by users holding the Etudiant role claim.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace OBNOVIK.Controllers;


[Authorize(Roles = "Etudiant")] 
public class DashboardEdutiantController : Controller
{
    public IActionResult Index()
    {
        return View();
    }

}
