// Stand-in for the SMS gateway and player cloud: a plain in-memory HTTP server the game reaches as its proxy.
// Requests arrive in proxy (absolute) form for any host, so routes match on the path only.
using System.Collections.Generic;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

/// <summary>
/// Answers the game's gateway and player-cloud requests through GatewayState, matching on the path
/// only. Registration and password reset give out a verification token, and login gives an access
/// token. The player routes load, save and check data by mobile number.
/// </summary>
public static class GatewayServer
{
    const string NotPlaceable = "Number not on globe|touch|smart|talkntext";

    public static GatewayState State { get; } = new GatewayState();

    // Builds the app with all routes; args as on the command line (e.g. --urls http://127.0.0.1:5080).
    public static WebApplication Build(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        WebApplication app = builder.Build();

        app.MapGet("/", () => "OK");

        app.MapGet("/Registration.php", (string msisdn, string password) =>
        {
            if (!GatewayState.Placeable(msisdn)) return Reply("message", NotPlaceable);
            if (State.IsRegistered(msisdn)) return Reply("message", "Mobile number is already registered");
            return Reply("verificationToken", State.StartVerification(msisdn, password));
        });

        app.MapGet("/ForgotPassword.php", (string msisdn, string password) =>
        {
            if (!GatewayState.Placeable(msisdn)) return Reply("message", NotPlaceable);
            if (!State.IsRegistered(msisdn)) return Reply("message", "Mobile number is not registered");
            return Reply("verificationToken", State.StartVerification(msisdn, password));
        });

        app.MapGet("/SendTokenCode.php", (string token, string code) =>
            State.Verify(token, code) ? Reply("Success", "Mobile number verified") : Reply("message", "Invalid verification code"));

        app.MapGet("/ResendCode.php", (string token) =>
            State.Resend(token) ? Reply("resendSuccess", "Verification code sent") : Reply("message", "Invalid verification token"));

        app.MapGet("/Login.php", (string msisdn, string password) =>
        {
            string accessToken = State.Login(msisdn, password);
            if (accessToken == null) return Reply("message", "Invalid mobile number or password");
            return Json(new Dictionary<string, string> { ["accessToken"] = accessToken, ["identityToken"] = System.Guid.NewGuid().ToString("N") });
        });

        app.MapGet("/SubsChecker1.php", (string msisdn) => State.IsSubscribed(msisdn) ? "200" : "0");

        app.MapGet("/AppObjectsRequestTM.php", (string identityToken) => State.TakePurchases(identityToken));

        app.MapGet("/player/load", (string mobile) => State.SavedValues(mobile) ?? "");

        app.MapGet("/player/save", (string mobile, string values) => { State.Save(mobile, values); return "OK"; });

        app.MapGet("/token/check", (string accessToken) => State.IsTokenValid(accessToken) ? "valid" : "invalid");

        app.MapGet("/events/batch", (string logs) => { State.AddEventBatch(logs); return "OK"; });

        return app;
    }

    // Starts the server on url and returns once it listens; with port 0 (http://127.0.0.1:0) app.Urls holds the real port.
    public static WebApplication Start(string url)
    {
        WebApplication app = Build(new[] { "--urls", url });
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    static IResult Reply(string key, string text) =>
        Json(new Dictionary<string, string> { [key] = text });

    static IResult Json(Dictionary<string, string> reply) =>
        Results.Text(JsonSerializer.Serialize(reply), "application/json");
}

public class Program
{
    public static void Main(string[] args)
    {
        GatewayServer.Build(args).Run();
    }
}
