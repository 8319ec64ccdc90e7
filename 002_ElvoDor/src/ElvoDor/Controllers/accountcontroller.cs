using System.Web.Mvc;
using ElvoDor.Models;
using System.Web.Security;

namespace ElvoDor.Controllers
{
    /// <summary>
    /// Sign-in and sign-out contract, kept separate from membership.
    /// </summary>
    public interface IFormsAuthentication
    {
        void SignIn(string userName, bool createPersistentCookie);
        void SignOut();
    }

    /// <summary>
    /// Membership operations behind an interface so callers need not use the static Membership API.
    /// </summary>
    public interface IMembershipService
    {
        int MinPasswordLength { get; }

        bool ValidateUser(string userName, string password);
        MembershipCreateStatus CreateUser(string userName, string password, string email);
        bool ChangePassword(string userName, string oldPassword, string newPassword);
    }
}
