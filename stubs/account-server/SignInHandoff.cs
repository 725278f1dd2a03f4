// Stand-in for the browser handoff of a first sign-in. The program's own handoff returns through
// its loopback listener, whose redirect address is a hidden string and so cannot be reached here.
// This program does that handoff against the account stand-in server (ACCOUNT_SERVER_URL): it
// opens the sign-in page with a PKCE challenge and a state, takes the code from the redirect
// without following it, exchanges it with its verifier and stores the session with the program's
// own SessionStore. The program then starts as for a returning user and checks the session itself.
using System;
using System.Net.Http;
using System.Threading;
using System.Web;
using ActionBar;
using App;
using Localization;

internal static class SignInHandoff
{
    private const string Redirect = "http://127.0.0.1/callback";

    private static int Main()
    {
        string server = Environment.GetEnvironmentVariable(OAuthClient.ServerVariable);
        if (string.IsNullOrEmpty(server)) { Console.Error.WriteLine("SignInHandoff: " + OAuthClient.ServerVariable + " is not set"); return 1; }
        string provider = StringTable.eu(), state = OAuthFlow.CreateCodeVerifier(), verifier = OAuthFlow.CreateCodeVerifier();
        string page = server.TrimEnd('/') + "/authorize?provider=" + Uri.EscapeDataString(provider) + "&response_type=code&redirect_uri=" + Uri.EscapeDataString(Redirect)
            + "&state=" + state + "&code_challenge=" + OAuthFlow.CreateCodeChallenge(verifier) + "&code_challenge_method=S256";
        Uri location;
        using (HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false }))
        using (HttpResponseMessage answer = http.GetAsync(page).Result) location = answer.Headers.Location;
        var query = HttpUtility.ParseQueryString(location == null ? "" : location.Query);
        if (query["state"] != state || string.IsNullOrEmpty(query["code"])) { Console.Error.WriteLine("SignInHandoff: the sign-in page gave no code for this state"); return 1; }
        var tokens = OAuthClient.SendApiRequestAsync(server.TrimEnd('/') + "/token", StringTable.uJ(), new { grant_type = "authorization_code", code = query["code"], code_verifier = verifier, redirect_uri = Redirect }, null, CancellationToken.None).Result as System.Collections.Generic.Dictionary<string, object>;
        var user = JsonReader.GetObject(tokens, "user");
        SessionStore.Save(new Session
        {
            Access = JsonReader.GetString(tokens, "access_token"),
            Refresh = JsonReader.GetString(tokens, "refresh_token"),
            UserId = JsonReader.GetString(user, "id"),
            Name = JsonReader.GetString(user, "name"),
            Provider = provider,
            Project = StringTable.CachedString1364(),
            Expires = DateTime.UtcNow.AddSeconds(int.Parse(JsonReader.GetString(tokens, "expires_in")))
        });
        return 0;
    }
}
