/*
 * Tests StarterSiteContext against the test configuration and store data, with each test starting
 * as a new visitor through Requests. The tests cover the configuration section's required and
 * defaulted attributes, one context object per request, and how catalog, country, currency and
 * culture choices are checked against what the store offers. Requests.Next stands for the
 * visitor's following request, so a value that survives it was kept in the session.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Melreza.WebStore.StarterSite.Runtime.Web.Tests
{
  public class StarterSiteContextTests
  {
    /// <summary>
    /// Ids that the test store data is expected to give its first and second catalogs.
    /// </summary>
    private static readonly Guid FirstCatalogId = new Guid("11111111-1111-1111-1111-111111111111");
    private static readonly Guid SecondCatalogId = new Guid("22222222-2222-2222-2222-222222222222");

    public StarterSiteContextTests()
    {
      Requests.NewVisitor();
    }

    private static StarterSiteContext Context { get { return StarterSiteContext.Current; } }

    [Fact]
    public void ConfigurationReadsTheGivenAttributesAndDefaultsTheOthers()
    {
      var configuration = Context.Configuration;
      Assert.Equal("https://pay.test/", configuration.PaymentUrl);
      Assert.Equal("shop-1", configuration.PaymentIdentifier);
      Assert.Equal("accueil", configuration.HomeCategoryCode);
      Assert.Equal("carousel", configuration.CarouselCategoryCode);
      Assert.Equal("FR", configuration.DefaultCountryCode);
      Assert.Equal("NewOrder", configuration.NewOrderEmailTemplateCode);
      Assert.True(string.IsNullOrEmpty(configuration.EmailAddress));
      Assert.True(string.IsNullOrEmpty(configuration.EmailDisplayName));
    }

    [Theory]
    [InlineData("paymentUrl")]
    [InlineData("paymentIdentifier")]
    public void ConfigurationDoesNotLoadWithoutAPaymentAttribute(string missing)
    {
      var file = Path.GetTempFileName();
      var text = File.ReadAllText(typeof(StarterSiteContextTests).Assembly.Location + ".config");
      File.WriteAllText(file, text);
      // The test assembly's config is copied to a temporary file, so removing an attribute there
      // leaves the running configuration untouched. The first load proves the copy alone is valid.
      var map = new ExeConfigurationFileMap { ExeConfigFilename = file };
      Assert.NotNull(ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("melreza/starterSite"));
      File.WriteAllText(file, Regex.Replace(text, missing + "=\"[^\"]*\"", ""));
      Assert.Throws<ConfigurationErrorsException>(() => ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("melreza/starterSite"));
    }

    [Fact]
    public void EachRequestHasOneContextThatFetchesTheStoreContextOnce()
    {
      var context = Context;
      Assert.Same(context, StarterSiteContext.Current);
      Assert.Same(context.StoreContext, context.StoreContext);
      Requests.Next();
      // A new HttpContext gives a new context object, so nothing cached on the old one carries
      // over between requests.
      Assert.NotSame(context, StarterSiteContext.Current);
    }

    [Fact]
    public void CatalogIsTheFirstWhenNoIdIsStoredAndItsIdIsStored()
    {
      Assert.Equal(FirstCatalogId, Context.CatalogId);
      Assert.Equal(FirstCatalogId, Requests.Session("CatalogId"));
    }

    [Fact]
    public void CatalogFollowsAStoredIdAndReplacesAStaleOne()
    {
      Context.CatalogId = SecondCatalogId;
      Requests.Next();
      Assert.Equal(SecondCatalogId, Context.Catalog.CatalogId);
      // A random id matches no catalog, so the next request falls back to the first catalog and
      // overwrites the stale session value.
      Context.CatalogId = Guid.NewGuid();
      Requests.Next();
      Assert.Equal(FirstCatalogId, Context.CatalogId);
      Assert.Equal(FirstCatalogId, Requests.Session("CatalogId"));
    }

    [Fact]
    public void NoCatalogNorCountryWhenTheStoreHasNone()
    {
      Requests.WithStoreData("<store />", () =>
      {
        Assert.Null(Context.Catalog);
        Assert.Null(Context.CountryId);
      });
    }

    [Fact]
    public void CountryKeepsAnAvailableChoiceAndOtherwiseStoresTheFirst()
    {
      Context.CountryId = 826;
      Assert.Equal(826, Context.CountryId);
      // 999 is not offered, so the country becomes 250, and that replacement is also written to
      // the session.
      Context.CountryId = 999;
      Assert.Equal(250, Context.CountryId);
      Assert.Equal(250, Requests.Session("CountryId"));
    }

    [Fact]
    public void CurrencyKeepsAnAvailableChoiceAndOtherwiseTakesTheDefault()
    {
      Assert.Equal(2, Context.CurrencyId);
      Context.CurrencyId = 1;
      Assert.Equal(1, Context.CurrencyId);
      // 9 is not offered, so the result is the default 2, not the previous choice 1.
      Context.CurrencyId = 9;
      Assert.Equal(2, Context.CurrencyId);
    }

    [Fact]
    public void CultureKeepsAnAvailableChoiceAndOtherwiseTakesTheDefault()
    {
      Assert.Equal(1036, Context.CultureId);
      Context.CultureId = 1033;
      Assert.Equal(1033, Context.CultureId);
      // 3082 is not offered, so the culture returns to the default 1036 rather than to 1033.
      Context.CultureId = 3082;
      Assert.Equal(1036, Context.CultureId);
    }

    [Fact]
    public void TitlesAreTheResourcesTextsInTheCurrentCulture()
    {
      // Titles is read again after each culture change; only the texts change, while the values
      // stay 1 to 3.
      Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
      Assert.Equal(new[] { "1 Mlle", "2 Mme", "3 M." }, StarterSiteContext.Titles.Select(t => t.Value + " " + t.Text));
      Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
      Assert.Equal(new[] { "1 Miss", "2 Mrs", "3 M." }, StarterSiteContext.Titles.Select(t => t.Value + " " + t.Text));
    }
  }
}
