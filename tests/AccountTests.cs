/*
 * Tests the account pages end to end through Site, which acts as a browser holding one session's
 * cookies. xUnit builds a new instance for each test, so every test gets a new Site and a random
 * user name. Register loads the register page and then posts its form, which is the order
 * Site.Post needs to read the form fields. LogsIn checks the credentials from a second, separate
 * session.
 */
using System;
using System.Threading.Tasks;
using Xunit;

public class AccountTests
{
    private const string Password = "secret#1", NewPassword = "secret#2";
    private readonly Site _site = new Site();
    /// <summary>
    /// Gives "u" plus 10 hex characters, so user names from different tests and runs do not
    /// collide.
    /// </summary>
    private string _user = "u" + Guid.NewGuid().ToString("N").Substring(0, 10);

    private async Task<string> Register(string returnUrl = "", string answer = "blue")
    {
        // The return URL is escaped so that, for example, "/About.aspx" travels as one query
        // value.
        await _site.Get("Account/Register.aspx?ReturnUrl=" + Uri.EscapeDataString(returnUrl));
        // Each input name is matched against the end of a form field's name, and
        // "StepNextButtonButton" is the wizard's create button.
        return await _site.Post("StepNextButtonButton", "UserName", _user, "Password", Password, "ConfirmPassword", Password,
            "Email", _user + "@example.org", "Question", "colour?", "Answer", answer);
    }

    private static async Task<bool> LogsIn(string user, string password)
    {
        var site = new Site();
        await site.Get("Account/Login.aspx");
        // A new Site keeps this login out of _site's cookies. Success is judged by the user-name
        // span that a signed-in page shows.
        return (await site.Post("LoginButton", "UserName", user, "Password", password)).Contains("<span>" + user + "</span>");
    }

    [Fact]
    public async Task RegisterSignsTheNewUserInAndGoesHome()
    {
        Assert.Contains("<span>" + _user + "</span>", await Register());
        // Site follows redirects, so Url is the page the registration ended on, here the site
        // root.
        Assert.Equal(Site.Root, _site.Url);
    }

    [Fact]
    public async Task LoginSignsInAndOffersRegisteringWithTheReturnUrl()
    {
        await Register();
        Assert.True(await LogsIn(_user, Password));
        // The expected link has the return URL in the lower-case escaped form the page writes.
        Assert.Contains("href=\"Register.aspx?ReturnUrl=%2fAbout.aspx\"", await _site.Get("Account/Login.aspx?ReturnUrl=%2fAbout.aspx"));
    }

    [Fact]
    public async Task ChangePasswordLeavesOnlyTheNewOneWorking()
    {
        await Register();
        await _site.Get("Account/ChangePassword.aspx");
        await _site.Post("ChangePasswordPushButton", "CurrentPassword", Password, "NewPassword", NewPassword, "ConfirmNewPassword", NewPassword);
        Assert.EndsWith("/Account/ChangePasswordSuccess.aspx", _site.Url.AbsolutePath);
        Assert.False(await LogsIn(_user, Password));
        Assert.True(await LogsIn(_user, NewPassword));
    }

    [Fact]
    public async Task TheMasterShowsTheUserAndLogsOut()
    {
        await Register();
        // This posts the logout link button, not an input. The dollar sign is escaped because Site
        // places the button name inside a regular expression.
        var page = await _site.Post("HeadLoginStatus\\$ctl00");
        Assert.DoesNotContain(_user, page);
        Assert.Contains("Log In", page);
    }

    [Fact]
    public async Task RegisterFollowsOnlyALocalReturnUrl()
    {
        await Register("/About.aspx");
        Assert.Equal("/About.aspx", _site.Url.AbsolutePath);
        // Tries an absolute URL and a protocol-relative one. Site stops at a redirect that leaves
        // Root's host, which would leave Url outside the site and fail the Root check.
        foreach (var outside in new[] { "http://example.org/", "//example.org/" })
        {
            // Each registration needs a name that has not been used, so a character is appended.
            _user += "x";
            await Register(outside);
            Assert.Equal(Site.Root, _site.Url);
        }
    }

    [Fact]
    public async Task WrongOrMissingInputSignsNobodyIn()
    {
        await Register(answer: "");
        Assert.EndsWith("/Account/Register.aspx", _site.Url.AbsolutePath);
        Assert.False(await LogsIn(_user, Password));
        // Registers properly, so the failed login below shows the wrong password is refused rather
        // than a user that does not exist.
        await Register();
        Assert.False(await LogsIn(_user, NewPassword));
    }

    [Fact]
    public async Task AnonymousChangePasswordGoesToLogin()
    {
        await _site.Get("Account/ChangePassword.aspx");
        Assert.Equal("/Account/Login.aspx", _site.Url.AbsolutePath);
        Assert.Contains("ReturnUrl=%2fAccount%2fChangePassword.aspx", _site.Url.Query);
    }
}
