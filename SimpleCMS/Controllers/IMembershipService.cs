/*
 * Declares membership operations: the minimum password length, credential checks, user creation
 * that reports a MembershipCreateStatus, and password changes.
 */
namespace SimpleCMS.Controllers
{
    using System.Web.Security;

    public interface IMembershipService
    {
        int MinPasswordLength { get; }

        bool ValidateUser(string userName, string password);
        MembershipCreateStatus CreateUser(string userName, string password, string email);
        bool ChangePassword(string userName, string oldPassword, string newPassword);
    }
}
