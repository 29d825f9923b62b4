using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.SessionState;
using Melreza.WebStore.Client.Integration.Business.Registry;
using Melreza.WebStore.Client.Web.Security;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Melreza.WebStore.StarterSite.Runtime.Web.Tests
{
  /// <summary>
  /// Sets HttpContext.Current by hand, as a hosted site does for each request.
  /// </summary>
  internal static class Requests
  {
    private static HttpSessionStateContainer session;

    /// <summary>
    /// Under Mono, System.Web puts its own configuration system in ConfigurationManager's place on
    /// its first use, and outside a hosted site that one can read no configuration file: the
    /// test's App.config is put back, as a hosted site reads its web.config.
    /// </summary>
    static Requests()
    {
      var field = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
      var appConfig = field.GetValue(null);
      new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
      field.SetValue(null, appConfig);
    }

    /// <summary>
    /// A first request of a new visitor, with a new session; signed in when a user name is given.
    /// </summary>
    public static void NewVisitor(string userName = "")
    {
      session = new HttpSessionStateContainer("session", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
      Next(userName);
    }

    /// <summary>
    /// The same visitor's next request.
    /// </summary>
    public static void Next(string userName = "")
    {
      var context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
      SessionStateUtility.AddHttpSessionStateToContext(context, session);
      context.User = new GenericPrincipal(new GenericIdentity(userName), null);
      HttpContext.Current = context;
    }

    public static object Session(string key)
    {
      return HttpContext.Current.Session[key];
    }

    /// <summary>
    /// Runs the action with the store's data file holding the given XML.
    /// </summary>
    public static void WithStoreData(string xml, Action action)
    {
      var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "store.xml");
      var saved = File.ReadAllText(path);
      File.WriteAllText(path, xml);
      try { action(); } finally { File.WriteAllText(path, saved); }
    }

    /// <summary>
    /// Runs the action with a membership provider configured by one attribute in place of the configured one.
    /// </summary>
    public static void WithProvider(string attribute, string value, Action action)
    {
      var field = typeof(Membership).GetField("provider", BindingFlags.NonPublic | BindingFlags.Static);
      var saved = Membership.Provider;
      var provider = new ServiceMembershipProvider();
      provider.Initialize("Other", new NameValueCollection { { attribute, value } });
      field.SetValue(null, provider);
      try { action(); } finally { field.SetValue(null, saved); }
    }
  }
}
