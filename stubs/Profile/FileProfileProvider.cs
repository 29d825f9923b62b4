// Stand-in for the example site's profile store, compiled into the example: the machine's default
// profile provider needs SQL Server, and Mono's SqliteProfileProvider cannot save (its save waits
// on its own lock). Profiles are kept in one XML file, named by the provider's "file" attribute
// relative to the site's folder, each property as an attribute in its invariant string form.
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web.Profile;
using System.Xml.Linq;

namespace Melreza.WebStore.StarterSite.Example
{
  public class FileProfileProvider : ProfileProvider
  {
    private static readonly object saving = new object();
    private string file;

    /// <summary>
    /// Profiles here are keyed by user name only, and ApplicationName is never read from
    /// configuration. SqlProfileProvider, by contrast, takes applicationName from its attributes
    /// and keeps each application's profiles apart.
    /// </summary>
    public override string ApplicationName { get; set; }

    public override void Initialize(string name, NameValueCollection config)
    {
      file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config["file"]);
      config.Remove("file");
      base.Initialize(name, config);
    }

    public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
    {
      var profile = Find(Load(), context);
      var values = new SettingsPropertyValueCollection();
      foreach (SettingsProperty property in collection)
      {
        var value = new SettingsPropertyValue(property);
        var stored = profile == null ? null : profile.Attribute(property.Name);
        if (stored != null)
        {
          value.PropertyValue = TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(stored.Value);
          value.IsDirty = false;
        }
        values.Add(value);
      }
      return values;
    }

    public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
    {
      lock (saving)
      {
        var profiles = Load();
        var profile = Find(profiles, context);
        if (profile == null)
        {
          profiles.Add(profile = new XElement("profile", new XAttribute("user", context["UserName"])));
        }
        foreach (SettingsPropertyValue value in collection.Cast<SettingsPropertyValue>().Where(v => v.IsDirty))
        {
          profile.SetAttributeValue(value.Name, Convert.ToString(value.PropertyValue, CultureInfo.InvariantCulture));
        }
        profiles.Save(file);
      }
    }

    private XElement Load()
    {
      return File.Exists(file) ? XElement.Load(file) : new XElement("profiles");
    }

    private static XElement Find(XElement profiles, SettingsContext context)
    {
      return profiles.Elements("profile").FirstOrDefault(p => (string)p.Attribute("user") == (string)context["UserName"]);
    }

    /// <summary>
    /// These throw NotSupportedException in this stub, whereas SqlProfileProvider deletes, counts
    /// and lists profiles in its database.
    /// </summary>
    public override int DeleteProfiles(ProfileInfoCollection profiles) { throw new NotSupportedException(); }
    public override int DeleteProfiles(string[] usernames) { throw new NotSupportedException(); }
    public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { throw new NotSupportedException(); }
    public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { throw new NotSupportedException(); }
    public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
    public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
    public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
    public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
  }
}
