/*
 * Unit tests for the image helper and the validation attributes, run on the hand-made HttpContext
 * from Requests with the configured membership provider and the test store data. The constructor
 * gives each test a new anonymous visitor. ClientRule takes the single client rule an attribute
 * emits, so that rule's type and parameters can be checked.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.StarterSite.Runtime.Web.MVC.Helpers;
using Melreza.WebStore.StarterSite.Runtime.Web.MVC.Validation;
using Xunit;

namespace Melreza.WebStore.StarterSite.Runtime.Web.Tests
{
  public class MvcTests
  {
    public MvcTests()
    {
      Requests.NewVisitor();
    }

    private static ModelClientValidationRule ClientRule(ValidationAttribute attribute)
    {
      // The container and model are null because only the rule's type and parameters are read.
      var metadata = new ModelMetadata(ModelMetadataProviders.Current, null, null, typeof(string), "Password");
      return ((IClientValidatable)attribute).GetClientValidationRules(metadata, null).Single();
    }

    [Fact]
    public void ImageEncodesTheAlternativeTextOnceAndHasNoSourceForAnEmptyUrl()
    {
      var html = new HtmlHelper(new ViewContext(), new ViewUserControl());
      Assert.Equal("<img alt=\"Tom &amp; Jerry\" class=\"logo\" />", html.Image("", "Tom & Jerry", new { @class = "logo" }).ToString());
    }

    [Fact]
    public void EmailChecksTheServersPatternAndGivesAnEmailClientRule()
    {
      var email = new EmailAttribute();
      Assert.True(email.IsValid("jane.doe@example.com"));
      Assert.False(email.IsValid("jane.doe@example"));
      Assert.Equal("email", ClientRule(email).ValidationType);
    }

    [Fact]
    public void PasswordLengthNeedsTheProvidersMinimum()
    {
      var length = new PasswordLengthAttribute();
      Assert.False(length.IsValid(null));
      Assert.False(length.IsValid(""));
      // Seven characters fail and eight pass, so the test configuration sets the minimum to 8
      // instead of the provider's default of 7.
      Assert.False(length.IsValid("1234567"));
      Assert.True(length.IsValid("12345678"));
      Assert.Equal("Password must be at least 8 characters.", length.FormatErrorMessage("Password"));
      Assert.Equal(8, ClientRule(length).ValidationParameters["min"]);
    }

    [Fact]
    public void PasswordStrengthUsesTheProvidersPatternOnServerAndClient()
    {
      var strength = new PasswordStrengthAttribute();
      Assert.False(strength.IsValid("password"));
      Assert.True(strength.IsValid("passw0rd"));
      Assert.Equal("[0-9]", ClientRule(strength).ValidationParameters["pattern"]);
      // A substitute provider whose pattern attribute is null has no expression, and the same
      // attribute then accepts a password without digits.
      Requests.WithProvider("passwordStrengthRegularExpression", null, () => Assert.True(strength.IsValid("password")));
    }

    [Fact]
    public void UniqueEmailFailsForAKnownAddressOnlyWhereTheProviderRequiresIt()
    {
      var unique = new UniqueEmailAttribute();
      // The provider compares addresses with OrdinalIgnoreCase, so differently cased text still
      // counts as a known address.
      Assert.False(unique.IsValid("Alice@Example.com"));
      Assert.True(unique.IsValid("carol@example.com"));
      Assert.True(unique.IsValid(""));
      Requests.WithProvider("requiresUniqueEmail", "false", () => Assert.True(unique.IsValid("alice@example.com")));
    }

    [Fact]
    public void UniqueUsernameFailsForAnotherUsersName()
    {
      var unique = new UniqueUsernameAttribute();
      Assert.False(unique.IsValid("bob"));
      Assert.True(unique.IsValid("carol"));
      Assert.True(unique.IsValid(""));
      // Once signed in as bob, his own name no longer counts as taken.
      Requests.NewVisitor("bob");
      Assert.True(unique.IsValid("bob"));
      Assert.False(unique.IsValid("alice"));
    }
  }
}
