/*
 * Checks a password against the membership provider's strength expression on both server and
 * client, and reports a fixed message without the field name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using Melreza.WebStore.Client.Web.Security;
using Melreza.WebStore.StarterSite.Runtime.Resources;

namespace Melreza.WebStore.StarterSite.Runtime.Web.MVC.Validation
{
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
  public sealed class PasswordStrengthAttribute : ValidationAttribute, IClientValidatable
  {
    private const string defaultErrorMessage = "Password must be stronger.";

    public PasswordStrengthAttribute() :
        base(defaultErrorMessage)
    {
    }

    public override string FormatErrorMessage(string name)
    {
      return this.ErrorMessageString;
    }

    public override bool IsValid(object value)
    {
      // A null or non-string value is tested as an empty string, and if the provider has no
      // expression, ".*" matches anything. The match is not anchored unless the expression is, so
      // a match anywhere in the password passes.
      return Regex.IsMatch(value as string ?? string.Empty, Membership.Provider.PasswordStrengthRegularExpression ?? ".*");
    }


    #region IClientValidatable Members

    public IEnumerable<ModelClientValidationRule> GetClientValidationRules(
      ModelMetadata metadata, ControllerContext context)
    {
      // The same fallback keeps the client pattern in line with the server check.
      yield return new ModelClientValidationRegexRule(FormatErrorMessage(metadata.GetDisplayName()),
        Membership.Provider.PasswordStrengthRegularExpression ?? ".*");
    }

    #endregion
  }
}
