/*
 * Serves the teacher dashboard view, reachable only by users holding the Enseignant role claim.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace OBNOVIK.Controllers;


[Authorize(Roles = "Enseignant")] 
public class DashboardEnseignantController : Controller
{
    public IActionResult Index()
    {
        return View();
    }

}
