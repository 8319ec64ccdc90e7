// Stand-in for the SQL Server membership database (a sign-in service): a MembershipProvider whose
// accounts come from its Web.config entry, accounts="name:password;name:password". ValidateUser,
// CreateUser and ChangePassword work on that list, for as long as the app runs; the other members
// throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Security;

namespace MembershipStandIn
{
    public class WebConfigMembershipProvider : MembershipProvider
    {
        private Dictionary<string, string> _accounts;
        private int _min_password_length;

        public override void Initialize(string name, NameValueCollection config)
        {
            _accounts = (config["accounts"] ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(account => account.Split(new[] { ':' }, 2)).ToDictionary(account => account[0], account => account[1]);
            // Without minRequiredPasswordLength the minimum here is 6, where SqlMembershipProvider
            // defaults to 7. This stub also checks no non-alphanumeric count or strength pattern
            // and raises no ValidatingPassword event.
            _min_password_length = int.Parse(config["minRequiredPasswordLength"] ?? "6");
            config.Remove("accounts");
            config.Remove("minRequiredPasswordLength");
            base.Initialize(name, config);
        }

        public override int MinRequiredPasswordLength => _min_password_length;

        public override bool ValidateUser(string username, string password)
        {
            lock (_accounts)
                return username != null && _accounts.ContainsKey(username) && _accounts[username] == password;
        }

        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            lock (_accounts)
            {
                // A null username throws in ContainsKey here, where SqlMembershipProvider answers
                // InvalidUserName. The email, question, answer, providerUserKey and isApproved
                // arguments are ignored, so every new user comes back approved.
                if (_accounts.ContainsKey(username))
                    status = MembershipCreateStatus.DuplicateUserName;
                else if (password == null || password.Length < _min_password_length)
                    status = MembershipCreateStatus.InvalidPassword;
                else
                {
                    _accounts.Add(username, password);
                    status = MembershipCreateStatus.Success;
                    return new MembershipUser(Name, username, username, email, null, null, true, false, DateTime.Now, DateTime.Now, DateTime.Now, DateTime.Now, DateTime.MinValue);
                }
                return null;
            }
        }

        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            lock (_accounts)
            {
                // A new password that is too short gives false in this stub, where
                // SqlMembershipProvider throws an ArgumentException.
                if (!ValidateUser(username, oldPassword) || newPassword == null || newPassword.Length < _min_password_length)
                    return false;
                _accounts[username] = newPassword;
                return true;
            }
        }

        public override string ApplicationName { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override bool EnablePasswordReset => throw new NotSupportedException();
        public override bool EnablePasswordRetrieval => throw new NotSupportedException();
        public override int MaxInvalidPasswordAttempts => throw new NotSupportedException();
        public override int MinRequiredNonAlphanumericCharacters => throw new NotSupportedException();
        public override int PasswordAttemptWindow => throw new NotSupportedException();
        public override MembershipPasswordFormat PasswordFormat => throw new NotSupportedException();
        public override string PasswordStrengthRegularExpression => throw new NotSupportedException();
        public override bool RequiresQuestionAndAnswer => throw new NotSupportedException();
        public override bool RequiresUniqueEmail => throw new NotSupportedException();
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) => throw new NotSupportedException();
        public override bool DeleteUser(string username, bool deleteAllRelatedData) => throw new NotSupportedException();
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) => throw new NotSupportedException();
        public override int GetNumberOfUsersOnline() => throw new NotSupportedException();
        public override string GetPassword(string username, string answer) => throw new NotSupportedException();
        public override MembershipUser GetUser(string username, bool userIsOnline) => throw new NotSupportedException();
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) => throw new NotSupportedException();
        public override string GetUserNameByEmail(string email) => throw new NotSupportedException();
        public override string ResetPassword(string username, string answer) => throw new NotSupportedException();
        public override bool UnlockUser(string userName) => throw new NotSupportedException();
        public override void UpdateUser(MembershipUser user) => throw new NotSupportedException();
    }
}
