/*
 * Sends a GET on this controller's Index straight on to the login form, so this route shows the
 * sign-in page.
 */
using System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies; 
using System.Security.Claims;
using OBNOVIK.Models; 
using Microsoft.AspNetCore.Identity; 

namespace OBNOVIK.Controllers;

public class IndexController : Controller
{
    [HttpGet]
    public IActionResult Index()
    {
        return RedirectToAction("Login", "Login");
    }


}
