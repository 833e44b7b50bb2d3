/*
 * A role, and the link that gives it to a user. The link's Roles_name is its role's name, read
 * once the role is loaded.
 */
using OBNOVIK.Models.Ressource;

namespace OBNOVIK.Models;

public class Role
{
    public static readonly string[] Noms = { nameof(Etudiant), nameof(Enseignant), nameof(Attente_Enseignant), nameof(Super_Admin) };

    public int Id { get; set; }
    public string Roles_name { get; set; }
}

public class UserRole
{
    public int Id { get; set; }
    public int UserId { get; set; }
    public User User { get; set; }
    public int RoleId { get; set; }
    public Role Role { get; set; }

    public string Roles_name => Role.Roles_name;
}
