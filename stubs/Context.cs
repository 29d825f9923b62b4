// Stand-in for the store's service contract, which no registry serves: the store's context as
// StoreClient.GetContext gives it.
using System.Collections.Generic;

namespace Melreza.WebStore.Services.Contract.Data.Store
{
  public class Context
  {
    public List<Country> AvailableCountries { get; set; }

    public List<Currency> AvailableCurrencies { get; set; }

    public List<Culture> AvailableCultures { get; set; }
  }

  public class Country
  {
    public int CountryId { get; set; }
  }

  public class Currency
  {
    public int CurrencyId { get; set; }

    public string Symbol { get; set; }

    public bool IsDefault { get; set; }
  }

  public class Culture
  {
    public int LCID { get; set; }

    public bool IsDefault { get; set; }
  }
}
