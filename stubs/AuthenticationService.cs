// Stand-in for the larger program's sign-in service: the user who signed in on its earlier
// screens, taken as given (no password is checked here).
namespace Jalsano.Framework
{
    public class AuthenticationService
    {
        public AuthenticatedUser AuthenticatedUser { get; set; }
    }

    public class AuthenticatedUser
    {
        public int UserID { get; set; }
        public bool IsSuperAdmin { get; set; }
    }
}
