/*
 * The view model of the sign-in form and the account page: the listed users, the form's values
 * or placeholders, an error message and the selected row.
 */
namespace OBNOVIK.Models;

public class Users
{
    public List<User> users_list { get; set; }
    public string nom { get; set; }
    public string contact { get; set; }
    public string email { get; set; }
    public string password { get; set; }
    public string error { get; set; }
    public string selected_id { get; set; }
}
