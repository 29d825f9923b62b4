/*
 * Prepares each request handled by derived controllers: after the base setup, it sets the thread
 * culture from the session's culture id, writes the session currency's symbol into that culture,
 * and marks the visitor's profile as created.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Web.Mvc;
using System.Web.Profile;
using System.Web.Routing;
using Melreza.WebStore.StarterSite.Runtime.Web.Configuration;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Client.Web;
using Melreza.WebStore.Client.Integration.Business.Registry;
using Melreza.WebStore.Client;

namespace Melreza.WebStore.StarterSite.Runtime.Web.MVC
{
  public class BaseController : Controller
  {
    protected StarterSiteContext StarterSiteContext { get { return StarterSiteContext.Current; } }
    protected override void Initialize(RequestContext requestContext)
    {
      base.Initialize(requestContext);
      this.SetCulture();
      // This must follow SetCulture, because the symbol is written into the culture objects that
      // SetCulture has just installed.
      this.SetCurrency();
      this.EnsureUser();
    }
    private void SetCulture()
    {
      CultureInfo cultureInfo = new CultureInfo(StarterSiteContext.Current.CultureId);
      Thread.CurrentThread.CurrentCulture = cultureInfo;
      Thread.CurrentThread.CurrentUICulture = cultureInfo;
    }

    private void SetCurrency()
    {
      string currencySymbol = this.StarterSiteContext.StoreContext.AvailableCurrencies.First(cr => cr.CurrencyId == StarterSiteContext.Current.CurrencyId).Symbol;
      Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencySymbol = currencySymbol;
      Thread.CurrentThread.CurrentUICulture.NumberFormat.CurrencySymbol = currencySymbol;
    }

    private void EnsureUser()
    {
      dynamic profile = this.HttpContext.Profile;
      // Only the first request for a profile sets the flag and saves it; later requests skip the
      // save.
      if (!profile.Created)
      {
        profile.Created = true;
        profile.Save();
      }
    }
  }
}
