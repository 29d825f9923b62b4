/*
 * Serves the example site's pages. The home page renders StarterSiteContext along with the stored
 * profile's Created value, and a registration form carries the store's validation attributes.
 * Choose writes the visitor's choices into the context and redirects, so the following request
 * shows them. A posted registration only reports whether validation passed.
 */
using System;
using System.Web.Mvc;
using System.Web.Profile;
using Melreza.WebStore.StarterSite.Runtime.Web.MVC;
using Melreza.WebStore.StarterSite.Runtime.Web.MVC.Validation;

namespace Melreza.WebStore.StarterSite.Example
{
  public class HomeController : BaseController
  {
    public ActionResult Index()
    {
      // Read back from the profile store, not from this request's profile object.
      ViewBag.ProfileCreated = ProfileBase.Create(Request.AnonymousID, false)["Created"];
      return View(StarterSiteContext);
    }

    [HttpPost]
    public ActionResult Choose(int cultureId, int currencyId, int? countryId, Guid? catalogId)
    {
      StarterSiteContext.CultureId = cultureId;
      StarterSiteContext.CurrencyId = currencyId;
      // Country and catalog are nullable, so a form that omits either one binds null here.
      StarterSiteContext.CountryId = countryId;
      StarterSiteContext.CatalogId = catalogId;
      return RedirectToAction("Index");
    }

    public ActionResult Register()
    {
      return View(new Registration());
    }

    [HttpPost]
    public ActionResult Register(Registration registration)
    {
      ViewBag.Message = ModelState.IsValid ? "The registration is valid." : "";
      return View(registration);
    }
  }

  public class Registration
  {
    [UniqueUsername]
    public string UserName { get; set; }

    [Email, UniqueEmail]
    public string Email { get; set; }

    [PasswordLength, PasswordStrength]
    public string Password { get; set; }
  }
}
