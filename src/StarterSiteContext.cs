using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Melreza.WebStore.Client;
using Melreza.WebStore.Client.Web;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.StarterSite.Runtime.Resources;
using Melreza.WebStore.StarterSite.Runtime.Web.Configuration;

namespace Melreza.WebStore.StarterSite.Runtime.Web
{
  /// <summary>
  /// A class that provides information about the context of the page (catalog, basket, etc.).
  /// </summary>
  public class StarterSiteContext
  {
    /// <summary>
    /// The name of the session item for the currency.
    /// </summary>
    private const string CurrencyIdSessionKey = "CurrencyId";
    /// <summary>
    /// The name of the session item for the culture.
    /// </summary>
    private const string CultureIdSessionKey = "CultureId";
    /// <summary>
    /// The name of the session item for the catalog.
    /// </summary>
    private const string CatalogIdSessionKey = "CatalogId";
    /// <summary>
    /// The name of the session item for the country.
    /// </summary>
    private const string CountryIdSessionKey = "CountryId";
    /// <summary>
    /// The key of the StarterSiteContext in the HttpContext.
    /// </summary>
    private const string StarterSiteContextHttpContextItemKey = "StaterSiteContext";
    /// <summary>
    /// Name the basket uses when no other name is given; other code may rely on this exact value.
    /// </summary>
    public const string DefaultBasketName = "Default";
    private StarterSiteConfiguration _configuration = null;
    private Melreza.WebStore.Services.Contract.Data.Store.Context _storeContext = null;
    private Melreza.WebStore.Client.Catalog _catalog = null;
    /// <summary>
    /// Titles offered to visitors, with the values 1, 2 and 3 in this order. The text comes from
    /// the resources and is read at each use, in the culture that is current at that moment.
    /// </summary>
    public static IEnumerable<SelectListItem> Titles => new[] { new SelectListItem() { Value = 1.ToString(), Text = Global.MissTile }, new SelectListItem() { Value = 2.ToString(), Text = Global.MrsTitle }, new SelectListItem() { Value = 3.ToString(), Text = Global.MTitle } };

    /// <summary>
    /// One context per request, kept in HttpContext.Items. Each request therefore gets a new
    /// WebStoreClient and fresh cached values, while the visitor's choices live on in the session.
    /// </summary>
    public static StarterSiteContext Current
    {
      get
      {
        if (HttpContext.Current.Items[StarterSiteContextHttpContextItemKey] == null)
        {
          HttpContext.Current.Items[StarterSiteContextHttpContextItemKey] = new StarterSiteContext();
        }
        return HttpContext.Current.Items[StarterSiteContextHttpContextItemKey] as StarterSiteContext;
      }
    }

    /// <summary>
    /// Gets or sets the current id of the catalog in the session.
    /// </summary>
    /// <value>The current id of the catalog in the session.</value>
    private Guid? _catalogId
    {
      get
      {
        return HttpContext.Current.Session[CatalogIdSessionKey] as Guid?;
      }
      set
      {
        HttpContext.Current.Session[CatalogIdSessionKey] = value;
      }
    }

    /// <summary>
    /// Gets or sets the current id of the country in the session.
    /// </summary>
    /// <value>The current id of the country in the session.</value>
    private int? _countryId
    {
      get
      {
        return HttpContext.Current.Session[CountryIdSessionKey] as int?;
      }
      set
      {
        HttpContext.Current.Session[CountryIdSessionKey] = value;
      }
    }

    /// <summary>
    /// Gets or sets the current id of the culture in the session.
    /// </summary>
    /// <value>The current id of the culture in the session.</value>
    private int? _cultureId
    {
      get
      {
        return HttpContext.Current.Session[CultureIdSessionKey] as int?;
      }
      set
      {
        HttpContext.Current.Session[CultureIdSessionKey] = value;
      }
    }

    /// <summary>
    /// Gets or sets the current id of the currency in the session.
    /// </summary>
    /// <value>The current id of the currency in the session.</value>
    private int? _currencyId
    {
      get
      {
        return HttpContext.Current.Session[CurrencyIdSessionKey] as int?;
      }
      set
      {
        HttpContext.Current.Session[CurrencyIdSessionKey] = value;
      }
    }

    /// <summary>
    /// Gets the store client.
    /// </summary>
    /// <value>The store client.</value>
    public WebStoreClient WebStoreClient { get; private set; }

    /// <summary>
    /// Gets the starter site configuration.
    /// </summary>
    /// <value>The starter site configuration.</value>
    public StarterSiteConfiguration Configuration
    {
      get
      {
        if (_configuration == null)
        {
          _configuration = System.Configuration.ConfigurationManager.GetSection("melreza/starterSite") as StarterSiteConfiguration;
        }
        return _configuration;
      }
    }

    /// <summary>
    /// Gets the context.
    /// </summary>
    /// <value>The context.</value>
    public Melreza.WebStore.Services.Contract.Data.Store.Context StoreContext
    {
      get
      {
        if (_storeContext == null)
        {
          // The store context is fetched once per request and then reused. The country, currency
          // and culture checks all read it.
          _storeContext = WebStoreClient.StoreClient.GetContext();
        }
        return _storeContext;
      }
    }

    /// <summary>
    /// Returns the id of the catalog that was actually resolved, not the raw session value. If the
    /// stored id is stale, the getter gives back the fallback catalog's id.
    /// </summary>
    public Guid? CatalogId
    {
      get
      {
        if (Catalog != null) { return Catalog.CatalogId; }
        return null;
      }
      set
      {
        _catalogId = value;
        _catalog = null;
      }
    }
    /// <summary>
    /// Loads the catalog once per request, and again after CatalogId is set. If no id is stored, or
    /// the stored id no longer matches a catalog, the first catalog is used and its id is written
    /// back to the session. The result is null only when the service returns no catalog at all.
    /// </summary>
    public Catalog Catalog
    {
      get
      {
        if (_catalog == null)
        {
          if (_catalogId.HasValue)
          {
            _catalog = GetCatalog(_catalogId);
            if (_catalog == null)
            {
              //Le catalogue est introuvable
              _catalogId = null;
              _catalog = GetCatalog();
              if (_catalog != null)
              {
                _catalogId = _catalog.CatalogId;
              }
            }
          }
          else
          {
            _catalog = GetCatalog();
            if (_catalog != null)
            {
              _catalogId = _catalog.CatalogId;
            }
          }
        }
        return _catalog;
      }
    }

    /// <summary>
    /// Gets or sets the country id.
    /// </summary>
    /// <value>The country id.</value>
    public int? CountryId
    {
      // If the stored country is not among the available countries, the first available one is
      // stored and returned. If there are none, the result is null.
      get
      {
        //La country ciblé est introuvable
        if (!StoreContext.AvailableCountries.Any(ac => ac.CountryId == _countryId))
        {
          //On reinitialise la sélection de la country
          _countryId = StoreContext.AvailableCountries.Select(ac => ac.CountryId).Cast<int?>().FirstOrDefault();
        }
        return _countryId;
      }
      set
      {
        _countryId = value;
      }
    }

    /// <summary>
    /// Gets or sets the currency id.
    /// </summary>
    /// <value>The currency id.</value>
    public int CurrencyId
    {
      // If the stored currency is not available, the store's default currency takes its place.
      // First throws if no available currency is marked IsDefault.
      get
      {
        //La currency ciblé est introuvable
        if (!StoreContext.AvailableCurrencies.Any(ac => ac.CurrencyId == _currencyId))
        {
          //On reinitialise la sélection de la currency
          _currencyId = StoreContext.AvailableCurrencies.First(ac => ac.IsDefault).CurrencyId;
        }
        return _currencyId.Value;
      }
      set
      {
        _currencyId = value;
      }
    }

    /// <summary>
    /// Gets or sets the culture id.
    /// </summary>
    /// <value>The culture id.</value>
    public int CultureId
    {
      // The culture is stored as an LCID. If it is not available, the default culture is used, and
      // First throws if none is marked IsDefault.
      get
      {
        //La culture ciblée est introuvable
        if (!StoreContext.AvailableCultures.Any(ac => ac.LCID == _cultureId))
        {
          //On réinitialise la sélection de la culture
          _cultureId = StoreContext.AvailableCultures.First(ac => ac.IsDefault).LCID;
        }
        return _cultureId.Value;
      }
      set
      {
        _cultureId = value;
      }
    }

    public StarterSiteContext()
    {
      WebStoreClient = new WebStoreClient();
    }

    /// <summary>
    /// Expands the category tree four levels deep, along with brands, and the properties and media
    /// of reference and variable products. Without an id, the first catalog the service returns is
    /// used.
    /// </summary>
    private Catalog GetCatalog(Guid? catalogId = null)
    {
      // ResolveType gives the type name the data service expects in a derived-type expand path.
      var query = WebStoreClient.CatalogClient.Catalogs
          .Expand("Categories/ChildCategories/ChildCategories/ChildCategories")
          .Expand("Categories/ChildCategories/Products/Brand")
          .Expand(string.Format("Categories/ChildCategories/Products/{0}/Properties/Medias", WebStoreClient.CatalogClient.ResolveType(typeof(ReferenceProduct))))
          .Expand(string.Format("Categories/ChildCategories/Products/{0}/Variants/Properties/Medias", WebStoreClient.CatalogClient.ResolveType(typeof(VariableProduct))));

      if (catalogId.HasValue)
      {
        query = query.Where(c => c.CatalogId == catalogId);
      }

      return query.FirstOrDefault();
    }
  }
}
