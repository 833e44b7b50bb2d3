/*
 * Lets super administrators list, create, edit and delete accounts. IndexAsync loads every user
 * with their role links for the Index view. Create takes one form post whose action field picks
 * the operation, passes it to a UserTable built over the loaded users and the same context, then
 * awaits ToDBAsync. A successful operation redirects to Index, which by the framework's default
 * reaches IndexAsync because the Async suffix is trimmed from action names. A failed create
 * re-renders Index with freshly reloaded users.
 */
using System;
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
public class CreateAccountController : Controller
{
    public async Task<IActionResult> IndexAsync()
    {
        using var db = new ApplicationDbContext();
        var Users = await db.Users
            .Include(u => u.Roles)
            .ThenInclude(ur => ur.Role)
            .ToListAsync();
        var data = new Users{
            users_list = Users,
            nom = "Nom",
            contact = "Contact",
            email = "Email",
            password = "Password"
        };
        return View(data);
    }

    [HttpPost]
    public async Task<IActionResult> Create(
        string nom,
        string contact,
        string email,
        string password,
        string role,
        string selected_id,
        [FromForm] string action)
    {
        // A missing action field gets a 400 before any database work.
        if (string.IsNullOrEmpty(action))
            return BadRequest();

        using var db = new ApplicationDbContext();
        var Users_list = await db.Users
            .Include(u => u.Roles)
            .ThenInclude(ur => ur.Role)
            .ToListAsync();

        var userTable = new UserTable(Users_list, db);

        // Any action value other than these three cases falls through to the reload below, just as
        // a failed create does.
        switch (action)
        {
            case "create":
                if (userTable.AjouterUser(email, password, nom, contact, role))
                {
                    await userTable.ToDBAsync(); 
                    return RedirectToAction("Index");
                }else{
                    ViewBag.ErrorSuces = "unsuventurment l'utilisateur n'a pas pu être ajouté à la base de donnée veuillez le signaler à l'administrateur si le problème persiste";
                }
                break;

            case "edit":
                userTable.EditUser(selected_id, email, password, nom, contact);
                await userTable.ToDBAsync();
                return RedirectToAction("Index");
            case "delete":
                userTable.DeleteUser(selected_id);
                await userTable.ToDBAsync();
                return RedirectToAction("Index");
        }

        // Reload data for the view
        var Users_display = await db.Users
            .Include(u => u.Roles)
            .ThenInclude(ur => ur.Role)
            .ToListAsync();

        // selected_id is carried back so the view keeps the chosen row after a failed create.
        var data = new Users
        {
            users_list = Users_display,
            nom = "Nom",
            contact = "Contact",
            email = "Email",
            password = "Password",
            selected_id = selected_id
        };

        
        return View("Index", data);
    }
}
