// Stand-in for the store maker's client library, which no registry serves: the store and catalog
// clients, reading the store's data through StoreData instead of the store's services.
using System;
using System.Linq;
using Melreza.WebStore.Services.Contract.Data.Store;

namespace Melreza.WebStore.Client
{
  public class WebStoreClient
  {
    public StoreClient StoreClient { get; } = new StoreClient();

    public CatalogClient CatalogClient { get; } = new CatalogClient();
  }

  public class StoreClient
  {
    public Context GetContext()
    {
      var store = StoreData.Load();
      return new Context
      {
        AvailableCountries = store.Elements("country").Select(e => new Country { CountryId = (int)e.Attribute("id") }).ToList(),
        AvailableCurrencies = store.Elements("currency").Select(e => new Currency { CurrencyId = (int)e.Attribute("id"), Symbol = (string)e.Attribute("symbol"), IsDefault = (bool?)e.Attribute("default") ?? false }).ToList(),
        AvailableCultures = store.Elements("culture").Select(e => new Culture { LCID = (int)e.Attribute("lcid"), IsDefault = (bool?)e.Attribute("default") ?? false }).ToList()
      };
    }
  }

  public class CatalogClient
  {
    public IQueryable<Catalog> Catalogs
    {
      get { return StoreData.Load().Elements("catalog").Select(e => new Catalog { CatalogId = (Guid)e.Attribute("id") }).ToList().AsQueryable(); }
    }

    /// <summary>
    /// Gives the name under which the store's services know a type, for a derived-type expand path.
    /// </summary>
    public string ResolveType(Type type)
    {
      return type.FullName;
    }
  }

  public static class QueryExtensions
  {
    /// <summary>
    /// Asks for the entities along the path to be loaded with the query's results. The catalogs are
    /// read whole from the store's data, so there is nothing more to load.
    /// </summary>
    public static IQueryable<T> Expand<T>(this IQueryable<T> query, string path)
    {
      return query;
    }
  }

  public class Catalog
  {
    public Guid CatalogId { get; set; }
  }

  public class ReferenceProduct
  {
  }

  public class VariableProduct
  {
  }
}
