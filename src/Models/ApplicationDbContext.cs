/*
 * The SQLite database of users, roles and their links. The controllers build it with no
 * arguments, so the connection string is the static one that Program sets from the settings.
 * Initialiser creates the schema, puts in each role of Role.Noms that is missing and, while no
 * Super_Admin exists, a first Super_Admin account.
 */
using Microsoft.EntityFrameworkCore;
using OBNOVIK.Models.Ressource;

namespace OBNOVIK.Models;

public class ApplicationDbContext : DbContext
{
    public static string ConnectionString { get; set; }

    public DbSet<User> Users { get; set; }
    public DbSet<Role> Roles { get; set; }

    protected override void OnConfiguring(DbContextOptionsBuilder options)
    {
        options.UseSqlite(ConnectionString);
    }

    public static void Initialiser(string email, string password)
    {
        using var db = new ApplicationDbContext();
        db.Database.EnsureCreated();
        foreach (var nom in Role.Noms.Where(nom => !db.Roles.Any(r => r.Roles_name == nom)))
            db.Roles.Add(new Role { Roles_name = nom });
        db.SaveChanges();

        if (!db.Users.Any(user => user.Roles.Any(ur => ur.Role.Roles_name == nameof(Super_Admin))))
        {
            var userTable = new UserTable(db.Users.ToList(), db);
            userTable.AjouterUser(email, password, "Super Admin", "", nameof(Super_Admin));
            userTable.ToDBAsync().Wait();
        }
    }
}
