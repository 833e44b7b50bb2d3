/*
 * A user account. The password is stored as a PasswordHasher hash. CheckUser looks the e-mail up
 * with its roles and verifies the typed password against the hash; GetMaxRole names the highest
 * of the user's roles.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using OBNOVIK.Models.Ressource;

namespace OBNOVIK.Models;

public class User
{
    public int Id { get; set; }
    public string FirstName { get; set; }
    public string contact { get; set; }
    public string email { get; set; }
    public string password { get; set; }
    public List<UserRole> Roles { get; set; } = new();

    public async Task<(bool CheckState, string Errors, User User)> CheckUser(ApplicationDbContext db)
    {
        var trouve = await db.Users
            .Include(u => u.Roles)
            .ThenInclude(ur => ur.Role)
            .FirstOrDefaultAsync(u => u.email == email);
        if (trouve == null)
            return (false, "Aucun compte n'existe avec cette adresse e-mail", null);
        if (new PasswordHasher<User>().VerifyHashedPassword(trouve, trouve.password, password ?? "") == PasswordVerificationResult.Failed)
            return (false, "Mot de passe incorrect", null);
        return (true, null, trouve);
    }

    public string GetMaxRole()
    {
        var noms = Roles.Select(ur => ur.Roles_name).ToList();
        foreach (var role in new[] { nameof(Super_Admin), nameof(Enseignant), nameof(Etudiant) })
        {
            if (noms.Contains(role))
                return role;
        }
        return noms.FirstOrDefault();
    }
}
