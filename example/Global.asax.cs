/*
 * Maps each one-segment URL to the HomeController action it names, and the empty path to Index.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Melreza.WebStore.StarterSite.Example
{
  public class MvcApplication : HttpApplication
  {
    protected void Application_Start()
    {
      RouteTable.Routes.MapRoute("Default", "{action}", new { controller = "Home", action = "Index" });
    }
  }
}
