namespace Melreza.WebStore.StarterSite.Runtime.Web.MVC.Helpers
{
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Routing;

    /// <summary>
    /// Helper extensions for multiple purposes into the web application.
    /// </summary>
    public static class HTMLHelperExtensions
    {
        /// <summary>
        /// Generate an image tag
        /// </summary>
        /// <param name="helper">The helper.</param>
        /// <param name="url">The source of the image.</param>
        /// <param name="alternativeText">The alternative text to display if the image is not loading</param>
        public static HtmlString Image(this HtmlHelper helper, string url, string alternativeText)
        {
            // An empty object adds no extra attributes.
            return Image(helper, url, alternativeText, new { });
        }

        /// <summary>
        /// Generate an image according to url sent as parameter.
        /// </summary>
        /// <param name="helper">The helper.</param>
        /// <param name="url">The source of the image.</param>
        /// <param name="alternativeText">The alternative text to display if the image is not loading.</param>
        /// <param name="htmlAttributes">HTML Attributes to apply to the image beeing generated (like class or id).</param>
        /// <returns>
        /// A string containing the generated img tag markup with the settings contained into arguments (eg. url , alternative text).
        /// </returns>
        public static HtmlString Image(this HtmlHelper helper, string url, string alternativeText, object htmlAttributes)
        {
            var image = new TagBuilder("img");
            // With a null or empty url the tag is written with no src attribute at all.
            if (!string.IsNullOrEmpty(url))
            {
                // A "~/" prefix is resolved against the application root, so "~/img/a.png" becomes
                // "/store/img/a.png" when the site runs under "/store".
                image.MergeAttribute("src", UrlHelper.GenerateContentUrl(url, helper.ViewContext.HttpContext));
            }
            
            // TagBuilder encodes the value when it writes the attribute.
            image.MergeAttribute("alt", alternativeText);
            
            // MergeAttributes does not replace keys already set here, so a "src" or "alt" passed
            // in htmlAttributes is ignored. Property names are used as they stand, with no
            // underscore-to-dash conversion.
            image.MergeAttributes(new RouteValueDictionary(htmlAttributes));
            return new HtmlString(image.ToString(TagRenderMode.SelfClosing));
        }
    }
}
