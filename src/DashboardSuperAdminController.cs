/*
 * Builds the super administrator dashboard. It runs one query per role name and passes the four
 * user lists to the view in a dictionary keyed by group name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OBNOVIK.Models;
using OBNOVIK.Models.Ressource;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;


namespace OBNOVIK.Controllers;


[Authorize(Roles = nameof(Super_Admin))] 
public class DashboardSuperAdminController : Controller
{
    /// <summary>
    /// With the Async suffix trimmed, this is the "dashboard" action that LoginController redirects
    /// super administrators to.
    /// </summary>
    public async Task<IActionResult> dashboardAsync()
    {
        using var db = new ApplicationDbContext();
        // nameof(Etudiant) yields the plain type name "Etudiant", so the role names matched here
        // follow those type names. A user with several roles appears in each matching list.
        var Etudiants_Users = await db.Users
            .Where(user => user.Roles.Any(ur => ur.Role.Roles_name == nameof(Etudiant)))
            .ToListAsync();
        var Enseignants_Users = await db.Users
            .Where(user => user.Roles.Any(ur => ur.Role.Roles_name == nameof(Enseignant)))
            .ToListAsync();
        var Attente_Enseignants_Users = await db.Users
            .Where(user => user.Roles.Any(ur => ur.Role.Roles_name == nameof(Attente_Enseignant)))
            .ToListAsync();
        var Super_Admin_Users = await db.Users
            .Where(user => user.Roles.Any(ur => ur.Role.Roles_name == nameof(Super_Admin)))
            .ToListAsync();

        var data = new Dictionary<string, object>{
            {"Etudiants",Etudiants_Users},
            {"Enseignants",Enseignants_Users},
            {"Attente_Enseignants",Attente_Enseignants_Users},
            {"Super_Admin",Super_Admin_Users}
        };
        return View(data);
    }
}
