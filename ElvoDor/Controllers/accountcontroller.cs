/*
 * Handles sign-in and sign-out through two small interfaces: IMembershipService checks credentials
 * against the configured membership provider, and IFormsAuthentication sets or clears the
 * forms-authentication cookie. The controller builds the default implementations in its
 * constructor. The POST LogOn checks the name and password first, and only a successful check
 * leads to the cookie and a redirect.
 */
using System;
using System.Web.Mvc;
using ElvoDor.Models;
using System.Web.Security;

namespace ElvoDor.Controllers
{
    /// <summary>
    /// Signs a user in through the membership service and forms authentication, and out again.
    /// </summary>
    public class AccountController : Controller
    {
        public AccountController()
        {
            FormsAuth = new FormsAuthenticationService();
            MembershipService = new AccountMembershipService();
        }

        /// <summary>
        /// Assigned only inside this class, and the constructor always sets it to
        /// FormsAuthenticationService.
        /// </summary>
        public IFormsAuthentication FormsAuth { get; private set; }

        public IMembershipService MembershipService { get; private set; }

        /// <summary>
        /// The GET request shows the sign-in form, and a submitted form goes to the POST overload
        /// of the same name.
        /// </summary>
        [AcceptVerbs(HttpVerbs.Get)]
        public ActionResult LogOn()
        {
            return View();
        }

        /// <summary>
        /// Goes back to returnUrl, or to the Board; a wrong name or password shows the form again.
        /// </summary>
        [AcceptVerbs(HttpVerbs.Post)]
        public ActionResult LogOn(string userName, string password, bool rememberMe, string returnUrl)
        {
            if (!MembershipService.ValidateUser(userName, password))
            {
                // The key "_FORM" matches none of the posted field names, so the message belongs
                // to the form as a whole.
                ModelState.AddModelError("_FORM", "The user name or password provided is incorrect.");
                return View();
            }
            // The cookie is set only after validation succeeds, and rememberMe decides whether it
            // is persistent or lasts only for the browser session.
            FormsAuth.SignIn(userName, rememberMe);
            // A null or empty returnUrl falls back to the Board action of the Website controller.
            if (!String.IsNullOrEmpty(returnUrl))
                return Redirect(returnUrl);
            return RedirectToAction("Board", "Website");
        }

        public ActionResult LogOff()
        {
            FormsAuth.SignOut();
            // After sign-out the user is redirected to the GET sign-in form.
            return RedirectToAction("LogOn");
        }
    }

    public class FormsAuthenticationService : IFormsAuthentication
    {
        public void SignIn(string userName, bool createPersistentCookie)
        {
            FormsAuthentication.SetAuthCookie(userName, createPersistentCookie);
        }

        public void SignOut()
        {
            FormsAuthentication.SignOut();
        }
    }

    /// <summary>
    /// The membership service over the configured Membership.Provider.
    /// </summary>
    public class AccountMembershipService : IMembershipService
    {
        /// <summary>
        /// Read once when the service is created, so every later call uses that same provider.
        /// </summary>
        private readonly MembershipProvider _provider = Membership.Provider;

        public int MinPasswordLength
        {
            get { return _provider.MinRequiredPasswordLength; }
        }

        public bool ValidateUser(string userName, string password)
        {
            return _provider.ValidateUser(userName, password);
        }

        public MembershipCreateStatus CreateUser(string userName, string password, string email)
        {
            MembershipCreateStatus status;
            // Passes no password question, answer or provider key, and sets isApproved to true, so
            // the new account is approved at once. The created user object is dropped, and the
            // result comes back only through status.
            _provider.CreateUser(userName, password, email, null, null, true, null, out status);
            return status;
        }

        public bool ChangePassword(string userName, string oldPassword, string newPassword)
        {
            return _provider.ChangePassword(userName, oldPassword, newPassword);
        }
    }

    public interface IFormsAuthentication
    {
        void SignIn(string userName, bool createPersistentCookie);
        void SignOut();
    }

    public interface IMembershipService
    {
        int MinPasswordLength { get; }

        bool ValidateUser(string userName, string password);
        MembershipCreateStatus CreateUser(string userName, string password, string email);
        bool ChangePassword(string userName, string oldPassword, string newPassword);
    }
}
