/*
 * Rejects an email address that a user already holds, but only when the membership provider is a
 * ServiceMembershipProvider that requires unique addresses; with any other provider, every value
 * passes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;
using Melreza.WebStore.StarterSite.Runtime.Resources;
using Melreza.WebStore.Client.Web.Security;
using Melreza.WebStore.Client.Integration.Business.Registry;

namespace Melreza.WebStore.StarterSite.Runtime.Web.MVC.Validation
{
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
  public sealed class UniqueEmailAttribute : ValidationAttribute
  {
    private const string defaultErrorMessage = "Email address is already in use.";

    public UniqueEmailAttribute() :
        base(defaultErrorMessage)
    {
    }

    public override string FormatErrorMessage(string name)
    {
      return this.ErrorMessageString;
    }

    public override bool IsValid(object value)
    {

      string email = value as string;


      // Empty or null values pass here. The && chain stops before the lookup when either provider
      // condition fails, so no search runs in that case.
      return string.IsNullOrEmpty(email) ||
      //Le provider est un ServiceMembershipProvider
      !((Membership.Provider is ServiceMembershipProvider) &&
      //Le provider requière une adresse email unique
        Membership.Provider.RequiresUniqueEmail &&
        //L'adresse fournie existe déjà
          (Membership.FindUsersByEmail(email).Count > 0)
      );
    }
  }
}
