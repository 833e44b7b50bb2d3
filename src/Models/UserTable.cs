/*
 * The account operations of the CreateAccount page, over the users already loaded with their
 * roles and the context that loaded them. Nothing is saved until ToDBAsync. An id that matches no
 * user changes nothing; an empty field on edit keeps its value.
 */
using Microsoft.AspNetCore.Identity;

namespace OBNOVIK.Models;

public class UserTable
{
    private readonly List<User> users;
    private readonly ApplicationDbContext db;

    public UserTable(List<User> users, ApplicationDbContext db)
    {
        this.users = users;
        this.db = db;
    }

    public bool AjouterUser(string email, string password, string nom, string contact, string role)
    {
        var roleTrouve = db.Roles.FirstOrDefault(r => r.Roles_name == role);
        if (roleTrouve == null || string.IsNullOrEmpty(password) || users.Any(u => u.email == email))
            return false;
        var user = new User { email = email, FirstName = nom, contact = contact };
        user.password = new PasswordHasher<User>().HashPassword(user, password);
        user.Roles.Add(new UserRole { Role = roleTrouve });
        db.Users.Add(user);
        users.Add(user);
        return true;
    }

    public void EditUser(string selected_id, string email, string password, string nom, string contact)
    {
        var user = Trouver(selected_id);
        if (user == null)
            return;
        user.email = email ?? user.email;
        user.FirstName = nom ?? user.FirstName;
        user.contact = contact ?? user.contact;
        if (!string.IsNullOrEmpty(password))
            user.password = new PasswordHasher<User>().HashPassword(user, password);
    }

    public void DeleteUser(string selected_id)
    {
        var user = Trouver(selected_id);
        if (user == null)
            return;
        db.Users.Remove(user);
        users.Remove(user);
    }

    public Task ToDBAsync()
    {
        return db.SaveChangesAsync();
    }

    private User Trouver(string selected_id)
    {
        return users.FirstOrDefault(u => u.Id.ToString() == selected_id);
    }
}
