/*
 * Requires a password at least as long as the membership provider's minimum, which is read again
 * on every check, and gives the client the same bound as a string-length rule.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Web.Mvc;
using Melreza.WebStore.Client.Web.Security;
using Melreza.WebStore.StarterSite.Runtime.Resources;

namespace Melreza.WebStore.StarterSite.Runtime.Web.MVC.Validation
{
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
  public sealed class PasswordLengthAttribute : ValidationAttribute, IClientValidatable
  {
    private const string defaultErrorMessage = "Password must be at least {1} characters.";

    public PasswordLengthAttribute() :
        base(defaultErrorMessage)
    {
    }

    public override string FormatErrorMessage(string name)
    {
      // Placeholder {0} receives the field name and {1} the minimum length.
      return string.Format(CultureInfo.CurrentCulture, ErrorMessageString, name, Membership.Provider.MinRequiredPasswordLength);
    }

    public override bool IsValid(object value)
    {

      string newPassword = value as string;

      // Null, non-string and empty values fail. With a minimum of 8, a 7-character password fails
      // and an 8-character one passes.
      return !string.IsNullOrEmpty(newPassword) &&
             !(newPassword.Length < Membership.Provider.MinRequiredPasswordLength);
    }


    #region IClientValidatable Members

    public IEnumerable<ModelClientValidationRule> GetClientValidationRules(
      ModelMetadata metadata, ControllerContext context)
    {
      // Using int.MaxValue as the maximum leaves only the minimum length in force on the client.
      yield return new ModelClientValidationStringLengthRule(FormatErrorMessage(metadata.GetDisplayName()),
        Membership.Provider.MinRequiredPasswordLength, int.MaxValue);
    }

    #endregion
  }
}
