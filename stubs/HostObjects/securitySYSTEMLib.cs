// Stand-in for the host program's COM classes (securitySYSTEMLib): the host's sign-in, which is
// not rebuilt here; Login accepts every user.
namespace securitySYSTEMLib
{
    public interface SecuritySystemController
    {
        void Login(string user, string password);
    }

    public class SecuritySystemControllerClass : SecuritySystemController
    {
        public void Login(string user, string password)
        {
        }
    }
}
