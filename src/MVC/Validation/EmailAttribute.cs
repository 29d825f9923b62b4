/*
 * Checks an email address against a regular expression on the server, and gives client-side
 * validation an "email" rule that carries the same formatted message.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace Melreza.WebStore.StarterSite.Runtime.Web.MVC.Validation
{
  public class EmailAttribute : RegularExpressionAttribute, IClientValidatable
  {
    public EmailAttribute() :
      base(@"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$")
    {

    }
    #region IClientValidatable Members

    public IEnumerable<ModelClientValidationRule> GetClientValidationRules(
      ModelMetadata metadata, ControllerContext context)
    {
      yield return new EmailValidationRule(this.FormatErrorMessage(metadata.GetDisplayName()));
    }

    #endregion
  }

  public class EmailValidationRule : ModelClientValidationRule
  {
    public EmailValidationRule(string errorMessage)
    {
      ErrorMessage = errorMessage;
      // Only the type name is sent, not the pattern, so the client applies whatever check it has
      // registered under "email".
      ValidationType = "email";
    }
  }
}
