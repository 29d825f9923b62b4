// Stand-in for the store's services, which the maker's client library reaches over the network and
// which no registry serves: the store's data (countries, currencies, cultures, catalogs, users)
// comes from one XML file, named by the appSetting "storeDataFile" relative to the application's
// base folder.
using System;
using System.Configuration;
using System.IO;
using System.Xml.Linq;

namespace Melreza.WebStore.Client
{
  internal static class StoreData
  {
    public static XElement Load()
    {
      return XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["storeDataFile"]));
    }
  }
}
