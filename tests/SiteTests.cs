/*
 * Runs the real Program against a database file of its own and walks each job through HTTP, as
 * a browser would: the client keeps its cookies and does not follow redirects.
 */
using System.Net;
using Microsoft.AspNetCore.Mvc.Testing;

namespace OBNOVIK.Tests;

/// <summary>
/// Registers the database for the whole test run. Configuration reads ConnectionStrings__OBNOVIK as
/// the OBNOVIK connection string, and Program copies it into ApplicationDbContext.ConnectionString.
/// Each Site therefore starts from a new empty file, where Initialiser seeds only the first
/// Super_Admin.
/// </summary>
public class Site : WebApplicationFactory<Program>
{
    public Site()
    {
        // This has to run before the first CreateClient, because that call builds the host and
        // runs Program's startup. The variable is process-wide.
        Environment.SetEnvironmentVariable("ConnectionStrings__OBNOVIK", "Data Source=" + Path.GetTempFileName());
    }
}

/// <summary>
/// The class fixture shares one Site, and so one database, across every test in this class. Each
/// test therefore uses its own e-mail addresses, since AjouterUser refuses one that already exists.
/// </summary>
public class SiteTests : IClassFixture<Site>
{
    private readonly Site site;

    public SiteTests(Site site)
    {
        this.site = site;
    }

    /// <summary>
    /// Redirects are not followed, so each test can read the Location header to see where a login
    /// or a denied page sends the browser.
    /// </summary>
    private HttpClient Client()
    {
        return site.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
    }

    /// <summary>
    /// Posts the pairs as an urlencoded form body, in the order given.
    /// </summary>
    private static Task<HttpResponseMessage> Post(HttpClient client, string url, params (string, string)[] champs)
    {
        return client.PostAsync(url, new FormUrlEncodedContent(champs.Select(c => KeyValuePair.Create(c.Item1, c.Item2))));
    }

    /// <summary>
    /// Location is null when the login page is rendered again instead of redirecting, which is how
    /// a refused login shows up.
    /// </summary>
    private async Task<(HttpClient Client, string Location)> Connecter(string email, string password)
    {
        var client = Client();
        var reponse = await Post(client, "/Login/Login", ("email", email), ("password", password));
        return (client, reponse.Headers.Location?.OriginalString);
    }

    private async Task<HttpClient> Admin()
    {
        // These must match PremierSuperAdmin:Email and PremierSuperAdmin:Password in the settings,
        // because the seeded account is the only one in a fresh database.
        return (await Connecter("admin@obnovik.local", "Admin123!")).Client;
    }

    private static async Task Creer(HttpClient admin, string nom, string email, string role)
    {
        // A successful create redirects. A refused one renders the page with a status of OK, so
        // this assertion fails.
        var reponse = await Post(admin, "/CreateAccount/Create", ("nom", nom), ("contact", "0600"), ("email", email), ("password", "pw"), ("role", role), ("action", "create"));
        Assert.Equal(HttpStatusCode.Redirect, reponse.StatusCode);
    }

    /// <summary>
    /// The cookie options send both unauthenticated and forbidden requests to the same sign-in
    /// path, so one check covers both cases.
    /// </summary>
    private static void AuFormulaire(HttpResponseMessage reponse)
    {
        Assert.Equal(HttpStatusCode.Redirect, reponse.StatusCode);
        Assert.Contains("/Login/Login", reponse.Headers.Location.OriginalString);
    }

    [Fact]
    public async Task RacineRedirigeVersConnexionEtPagesAccueilRendues()
    {
        var client = Client();
        // The default route sends "/" to IndexController, which is expected to redirect an
        // anonymous client to the sign-in form.
        Assert.Equal("/Login/Login", (await client.GetAsync("/")).Headers.Location.OriginalString);
        foreach (var page in new[] { "/Home/Index", "/Home/Privacy", "/Home/Error" })
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync(page)).StatusCode);
    }

    [Fact]
    public async Task ConnexionEchoueAvecErreurEtEmailSaisi()
    {
        var client = Client();
        var inconnu = await (await Post(client, "/Login/Login", ("email", "personne@x.fr"), ("password", "pw"))).Content.ReadAsStringAsync();
        Assert.Contains("Aucun compte", inconnu);
        var faux = await (await Post(client, "/Login/Login", ("email", "admin@obnovik.local"), ("password", "faux"))).Content.ReadAsStringAsync();
        Assert.Contains("Mot de passe incorrect", faux);
        // The failed form keeps the typed e-mail as its input value.
        Assert.Contains("value=\"admin@obnovik.local\"", faux);
    }

    [Fact]
    public async Task SuperAdminSeConnecteEtSeDeconnecte()
    {
        var (client, location) = await Connecter("admin@obnovik.local", "Admin123!");
        Assert.Equal("/DashboardSuperAdmin/dashboard", location);
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync(location)).StatusCode);
        // After logout the cookie no longer authenticates, so the dashboard that worked a moment
        // earlier now redirects.
        AuFormulaire(await client.GetAsync("/Login/Loggout"));
        AuFormulaire(await client.GetAsync(location));
        AuFormulaire(await Client().GetAsync("/CreateAccount/Index"));
    }

    [Fact]
    public async Task CreationPuisConnexionDesRolesEtLeurTableauDeBord()
    {
        var admin = await Admin();
        await Creer(admin, "Eve", "eve@x.fr", "Etudiant");
        await Creer(admin, "Paul", "paul@x.fr", "Enseignant");
        await Creer(admin, "Anna", "anna@x.fr", "Attente_Enseignant");

        var tableau = await admin.GetStringAsync("/DashboardSuperAdmin/dashboard");
        // Paul must be the first item right after the Enseignants heading.
        Assert.Matches("<h2>Enseignants</h2>\\s*<ul>\\s*<li>Paul \\(paul@x.fr\\)</li>", tableau);

        var (etudiant, location) = await Connecter("eve@x.fr", "pw");
        // GetMaxRole returns Etudiant for Eve, and that role is expected to pick this location.
        Assert.Equal("/DashboardEdutiant", location);
        Assert.Contains("Bonjour Eve", await etudiant.GetStringAsync("/DashboardEdutiant/Index"));
        AuFormulaire(await etudiant.GetAsync("/DashboardEnseignant/Index"));
        AuFormulaire(await etudiant.GetAsync("/CreateAccount/Index"));

        var (enseignant, locationEnseignant) = await Connecter("paul@x.fr", "pw");
        Assert.Equal("/DashboardEnseignant", locationEnseignant);
        Assert.Contains("Bonjour Paul", await enseignant.GetStringAsync("/DashboardEnseignant/Index"));

        var attente = await Post(Client(), "/Login/Login", ("email", "anna@x.fr"), ("password", "pw"));
        // Anna's only role is Attente_Enseignant, which GetMaxRole returns through its fallback.
        // The page reports it as invalid, and Razor encodes ô as &#xF4;.
        Assert.Contains("Aucun r&#xF4;le valide", await attente.Content.ReadAsStringAsync());
        // Every Set-Cookie header clears the auth cookie, so no sign-in survives.
        Assert.All(attente.Headers.GetValues("Set-Cookie"), cookie => Assert.StartsWith(".AspNetCore.Cookies=;", cookie));
    }

    [Fact]
    public async Task CreationRefuseeEditionSuppressionEtActionManquante()
    {
        var admin = await Admin();
        await Creer(admin, "Leo", "leo@x.fr", "Etudiant");
        // This is refused because the address is already in use.
        var refus = await Post(admin, "/CreateAccount/Create", ("email", "leo@x.fr"), ("password", "pw"), ("role", "Etudiant"), ("action", "create"));
        Assert.Contains("unsuventurment", await refus.Content.ReadAsStringAsync());
        // Directeur is not in Role.Noms, so AjouterUser finds no role and returns false.
        var inconnu = await Post(admin, "/CreateAccount/Create", ("email", "zoe@x.fr"), ("password", "pw"), ("role", "Directeur"), ("action", "create"));
        Assert.Contains("unsuventurment", await inconnu.Content.ReadAsStringAsync());

        var page = await admin.GetStringAsync("/CreateAccount/Index");
        // Takes the row id from the input value just before Leo's name cell.
        var id = System.Text.RegularExpressions.Regex.Match(page, "value=\"(\\d+)\" />\\s*</td>\\s*<td>Leo</td>").Groups[1].Value;
        // Contact is left out, so EditUser keeps the old value. The role is not touched, so Leon
        // still signs in as Etudiant.
        await Post(admin, "/CreateAccount/Create", ("selected_id", id), ("nom", "Leon"), ("email", "leon@x.fr"), ("password", "neuf"), ("action", "edit"));
        Assert.Equal("/DashboardEdutiant", (await Connecter("leon@x.fr", "neuf")).Location);
        Assert.Contains("<td>Leon</td>", await admin.GetStringAsync("/CreateAccount/Index"));

        await Post(admin, "/CreateAccount/Create", ("selected_id", id), ("action", "delete"));
        Assert.DoesNotContain("leon@x.fr", await admin.GetStringAsync("/CreateAccount/Index"));
        // The account is gone, so the sign-in fails and no redirect is sent.
        Assert.Null((await Connecter("leon@x.fr", "neuf")).Location);

        // A form with no action field is expected to get BadRequest.
        Assert.Equal(HttpStatusCode.BadRequest, (await Post(admin, "/CreateAccount/Create", ("nom", "X"))).StatusCode);
    }
}
