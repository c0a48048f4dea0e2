using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A browser on the running site: it keeps its cookies, follows redirects within the site and posts forms back.
public class Site
{
    public static readonly Uri Root = new Uri($"http://127.0.0.1:{Environment.GetEnvironmentVariable("PORT") ?? "8080"}/");
    private readonly HttpClient _client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
    public Uri Url = Root;
    public string Page = "";

    public Task<string> Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, new Uri(Root, path)));

    // Posts the page's form with its hidden fields, the inputs named by the end of their names and the pressed
    // button, or the link button whose postback target ends so.
    public Task<string> Post(string button, params string[] inputs)
    {
        var form = Regex.Matches(Page, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        for (int i = 0; i < inputs.Length; i += 2)
            form[Regex.Match(Page, "name=\"([^\"]*\\$" + inputs[i] + ")\"").Groups[1].Value] = inputs[i + 1];
        var target = Regex.Match(Page, "__doPostBack\\(&#39;([^&]*\\$" + button + ")&#39;");
        if (target.Success)
            form["__EVENTTARGET"] = target.Groups[1].Value;
        else
            form[Regex.Match(Page, "name=\"([^\"]*\\$" + button + ")\"").Groups[1].Value] = button;
        var action = WebUtility.HtmlDecode(Regex.Match(Page, "<form method=\"post\" action=\"([^\"]*)\"").Groups[1].Value);
        return Send(new HttpRequestMessage(HttpMethod.Post, new Uri(Url, action)) { Content = new FormUrlEncodedContent(form) });
    }

    private async Task<string> Send(HttpRequestMessage request)
    {
        var response = await _client.SendAsync(request);
        Url = request.RequestUri;
        while ((int)response.StatusCode / 100 == 3)
        {
            Url = new Uri(Url, response.Headers.Location);
            if (Url.Authority != Root.Authority)
                return Page = "";
            response = await _client.GetAsync(Url);
        }
        response.EnsureSuccessStatusCode();
        return Page = await response.Content.ReadAsStringAsync();
    }
}
