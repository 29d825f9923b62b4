// Stand-in for the maker's web security helpers, which no registry serves: Membership over the
// default provider of the site's system.web/membership configuration.
using System.Configuration;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;

namespace Melreza.WebStore.Client.Web.Security
{
  public static class Membership
  {
    private static MembershipProvider provider;

    public static MembershipProvider Provider
    {
      get
      {
        if (provider == null)
        {
          var section = (MembershipSection)ConfigurationManager.GetSection("system.web/membership");
          provider = (MembershipProvider)ProvidersHelper.InstantiateProvider(section.Providers[section.DefaultProvider], typeof(MembershipProvider));
        }
        return provider;
      }
    }

    /// <summary>
    /// Gets the signed-in user.
    /// </summary>
    public static MembershipUser GetUser()
    {
      return Provider.GetUser(HttpContext.Current.User.Identity.Name, true);
    }

    public static MembershipUserCollection FindUsersByName(string username)
    {
      return Provider.FindUsersByName(username, 0, int.MaxValue, out _);
    }

    public static MembershipUserCollection FindUsersByEmail(string email)
    {
      return Provider.FindUsersByEmail(email, 0, int.MaxValue, out _);
    }
  }
}
