/*
 * Runs the example site as a separate process for each test, through bash and the example's start
 * script, and checks its pages over HTTP. Get retries once a second while the server comes up, and
 * Dispose stops the process and waits for it. The test checks the first visit's price and profile,
 * then posts a choice and expects the price in the new culture and currency.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using Xunit;

namespace Melreza.WebStore.StarterSite.Runtime.Web.Tests
{
  /// <summary>
  /// BaseController's job through real requests to the example site, started by the README's start command.
  /// </summary>
  public class ExampleSiteTests : IDisposable
  {
    private const string Site = "http://127.0.0.1:8377/";
    private readonly Process server;
    private readonly HttpClient visitor = new HttpClient();

    public ExampleSiteTests()
    {
      // exec makes the start script replace bash, so the process id kept here belongs to the
      // script itself and the kill in Dispose reaches it rather than a bash parent.
      var start = new ProcessStartInfo("bash", "-c 'exec example/start > tests/bin/start.log 2>&1'")
      {
        WorkingDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."),
        UseShellExecute = false
      };
      start.EnvironmentVariables["PORT"] = "8377";
      server = Process.Start(start);
    }

    public void Dispose()
    {
      Process.Start("kill", server.Id.ToString()).WaitForExit();
      server.WaitForExit();
    }

    /// <summary>
    /// Gets the page's text, waiting for the site to start.
    /// </summary>
    private string Get(string path)
    {
      for (var tries = 0; ; tries++)
      {
        try { return WebUtility.HtmlDecode(visitor.GetStringAsync(Site + path).Result); }
        catch (AggregateException) when (tries < 120) { Thread.Sleep(1000); }
      }
    }

    private static string Price(int cultureId, string currencySymbol)
    {
      var culture = new CultureInfo(cultureId);
      culture.NumberFormat.CurrencySymbol = currencySymbol;
      return "Price: " + 12.5m.ToString("C", culture);
    }

    [Fact]
    public void EachRequestFollowsTheVisitorsCultureAndCurrencyAndTheProfileIsSaved()
    {
      var home = Get("");
      Assert.Contains(Price(1036, "€"), home);
      Assert.Contains("Profile saved: True", home);
      Assert.Contains("<img alt=\"Logo\" class=\"logo\" src=\"/Content/logo.png\" />", home);
      var choice = new FormUrlEncodedContent(new Dictionary<string, string> { { "cultureId", "1033" }, { "currencyId", "2" } });
      // HttpClient keeps cookies by default, so this post and the following Get send the same
      // cookies as the first Get and the site sees one visitor.
      visitor.PostAsync(Site + "Choose", choice).Result.EnsureSuccessStatusCode();
      Assert.Contains(Price(1033, "$"), Get(""));
    }
  }
}
