/*
 * Rejects a username that another account holds, so a signed-in user who resubmits their own name
 * still passes. The current user's id is read from membership only when the request is
 * authenticated.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Security;
using Melreza.WebStore.Client.Integration.Business.Registry;
using Melreza.WebStore.Client.Web.Security;
using Melreza.WebStore.StarterSite.Runtime.Resources;
using Membership = Melreza.WebStore.Client.Web.Security.Membership;

namespace Melreza.WebStore.StarterSite.Runtime.Web.MVC.Validation
{
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
  public sealed class UniqueUsernameAttribute : ValidationAttribute
  {
    private const string defaultErrorMessage = "Username is already in use.";

    public UniqueUsernameAttribute() :
        base(defaultErrorMessage)
    {
    }

    public override string FormatErrorMessage(string name)
    {
      return this.ErrorMessageString;
    }

    public override bool IsValid(object value)
    {
      Guid? currentUserId = null;
      string username = value as string;

      if (HttpContext.Current.User.Identity.IsAuthenticated)
      {
        // ProviderUserKey is unboxed to Guid, which throws if the provider uses another key type.
        // For anonymous requests the id stays null.
        currentUserId = (Guid)Membership.GetUser().ProviderUserKey;
      }

      // For example, user A signed in and entering A's own name finds only A, so Any is false and
      // the value passes. When anonymous, any match fails the value.
      return
          string.IsNullOrEmpty(username) ||
          //Une liste d'utilisateur est globalement retournée
          !(Membership.FindUsersByName(username).Cast<MembershipUser>().Any(mu =>
              //Si on n'est pas connecté
              currentUserId == null ||
              //  On vérifie que l'utilisateur trouvé n'est pas l'utilisateur connecté
              (Guid)mu.ProviderUserKey != currentUserId
           ));

    }
  }
}
