/*
 * Handles sign-in and sign-out with cookie authentication. The POST checks the e-mail and password
 * through User.CheckUser and turns the found user into a claims principal with one role claim per
 * role. It then issues a persistent cookie and redirects by the role that GetMaxRole returns.
 * These role claims are what the Authorize role checks on the dashboard controllers test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies; 
using System.Security.Claims;
using System.Threading.Tasks;
using OBNOVIK.Models; 
using Microsoft.AspNetCore.Identity; 

namespace OBNOVIK.Controllers;

public class LoginController : Controller
{
    [HttpGet]
    public IActionResult Login()
    {
        return View();
    }
    [HttpPost]
    public async Task<IActionResult> LoginAsync(string email, string password)
    {
        using var db = new ApplicationDbContext();
        var user =  new User{email = email, password = password};
        var check = await user.CheckUser(db);
        if(! check.CheckState)
        {
            // A failed check re-renders the form with the typed e-mail and password and the errors
            // from CheckUser.
            var erreurLogin = new Users{
            users_list = null,
            nom = "Nom",
            contact = "Contact",
            email = email,
            password = password,
            error = check.Errors
        };
            return View("Login", erreurLogin);
        }
        user = check.User;
        var role = user.GetMaxRole();
        var Claims = new List<Claim>()
        {
            new(ClaimTypes.NameIdentifier, user.Id.ToString()),
            new(ClaimTypes.Name, user.FirstName ?? ""),
            new(ClaimTypes.Email,user.email ?? "")
        };
        Claims.AddRange(user.Roles.Select(userRole => new Claim(ClaimTypes.Role, userRole.Roles_name)));
        var identity = new ClaimsIdentity(Claims,CookieAuthenticationDefaults.AuthenticationScheme);
        var principal = new ClaimsPrincipal(identity);
        // IsPersistent keeps the cookie across browser restarts instead of letting it end with the
        // session.
        var props = new AuthenticationProperties(){ IsPersistent = true};
        await HttpContext.SignInAsync(CookieAuthenticationDefaults.AuthenticationScheme,principal,props);

        // Sign-in has already happened at this point, so a user whose top role matches no case is
        // signed out again before the login form is shown.
        switch (role)
        {
            case "Super_Admin":
                return RedirectToAction("dashboard", "DashboardSuperAdmin");
            case "Enseignant":
                return RedirectToAction("Index", "DashboardEnseignant");
            case "Etudiant":
                return RedirectToAction("Index", "DashboardEdutiant");
            default:
                await HttpContext.SignOutAsync(CookieAuthenticationDefaults.AuthenticationScheme);
                var data = new Users
                {
                    users_list = null,
                    nom = "Nom",
                    contact = "Contact",
                    email = "Email",
                    password = "Password",
                    error = "Aucun rôle valide pour se connecter"
                };
                return View("Login", data);       
        }
        
    }

    [HttpGet]
    public async Task<IActionResult> LoggoutAsync()
    {
        // Only the cookie scheme is signed out before the user returns to the login form.
        await HttpContext.SignOutAsync(CookieAuthenticationDefaults.AuthenticationScheme);
        return RedirectToAction("Login", "Login");
    }
}
