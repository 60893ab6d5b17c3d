// Stand-in for the SMS gateway and player cloud: all of its state, plain and in memory, guarded by one lock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

public class GatewayState
{
    class Pending { public string Mobile; public string Password; public string Code; }

    readonly object gate = new object();
    readonly Dictionary<string, string> passwords = new Dictionary<string, string>();       // registered mobile -> password
    readonly Dictionary<string, Pending> pending = new Dictionary<string, Pending>();       // verification token -> pending change
    readonly Dictionary<string, string> lastCodes = new Dictionary<string, string>();       // mobile -> last code sent
    readonly Dictionary<string, string> accessTokens = new Dictionary<string, string>();    // access token -> mobile
    readonly Dictionary<string, List<string>> purchases = new Dictionary<string, List<string>>();
    readonly Dictionary<string, string> values = new Dictionary<string, string>();
    readonly HashSet<string> subscribed = new HashSet<string>();
    readonly List<string> eventBatches = new List<string>();

    // A number is placeable on a mobile network when it has 11 digits and starts with "09".
    public static bool Placeable(string mobile) =>
        mobile != null && mobile.Length == 11 && mobile.StartsWith("09") && mobile.All(char.IsDigit);

    // 639xxxxxxxxx -> 09xxxxxxxxx; anything else is kept as it is.
    public static string Normalize(string mobile) =>
        mobile != null && mobile.StartsWith("63") ? "0" + mobile.Substring(2) : mobile;

    public bool IsRegistered(string mobile)
    {
        lock (gate) return passwords.ContainsKey(mobile);
    }

    // Holds a registration or password change until its code comes back; returns the verification token.
    public string StartVerification(string mobile, string password)
    {
        string token = Guid.NewGuid().ToString("N");
        lock (gate)
        {
            pending[token] = new Pending { Mobile = mobile, Password = password };
            SendCode(pending[token]);
        }
        return token;
    }

    public bool Resend(string token)
    {
        lock (gate)
        {
            if (token == null || !pending.ContainsKey(token)) return false;
            SendCode(pending[token]);
            return true;
        }
    }

    // The right token and code make the pending registration or password change take effect.
    public bool Verify(string token, string code)
    {
        lock (gate)
        {
            Pending p;
            if (token == null || !pending.TryGetValue(token, out p) || p.Code != code) return false;
            passwords[p.Mobile] = p.Password;
            pending.Remove(token);
            return true;
        }
    }

    // Returns a new access token, or null when the number or password is wrong.
    public string Login(string mobile, string password)
    {
        lock (gate)
        {
            string stored;
            if (mobile == null || !passwords.TryGetValue(mobile, out stored) || stored != password) return null;
            string token = Guid.NewGuid().ToString("N");
            accessTokens[token] = mobile;
            return token;
        }
    }

    public bool IsTokenValid(string accessToken)
    {
        lock (gate) return accessToken != null && accessTokens.ContainsKey(accessToken);
    }

    public bool IsSubscribed(string msisdn)
    {
        lock (gate) return msisdn != null && subscribed.Contains(Normalize(msisdn));
    }

    // The purchases of the player owning the access token, comma separated; each is handed out once.
    public string TakePurchases(string accessToken)
    {
        lock (gate)
        {
            string mobile;
            List<string> list;
            if (accessToken == null || !accessTokens.TryGetValue(accessToken, out mobile) || !purchases.TryGetValue(mobile, out list)) return "";
            purchases.Remove(mobile);
            return string.Join(",", list);
        }
    }

    public void Save(string mobile, string saved)
    {
        lock (gate) values[Normalize(mobile)] = saved ?? "";
    }

    public void AddEventBatch(string logs)
    {
        lock (gate) eventBatches.Add(logs ?? "");
    }

    // For tests: billing and SMS purchases happen only through these calls.
    public void Subscribe(string mobile)
    {
        lock (gate) subscribed.Add(Normalize(mobile));
    }

    public void AddPurchase(string mobile, string code)
    {
        lock (gate)
        {
            mobile = Normalize(mobile);
            if (!purchases.ContainsKey(mobile)) purchases[mobile] = new List<string>();
            purchases[mobile].Add(code);
        }
    }

    // For tests: what was sent and stored (null when nothing).
    public string LastCode(string mobile)
    {
        string code;
        lock (gate) return lastCodes.TryGetValue(Normalize(mobile), out code) ? code : null;
    }

    public string SavedValues(string mobile)
    {
        string saved;
        lock (gate) return values.TryGetValue(Normalize(mobile), out saved) ? saved : null;
    }

    public List<string> EventBatches()
    {
        lock (gate) return new List<string>(eventBatches);
    }

    // Caller holds the lock.
    void SendCode(Pending p)
    {
        p.Code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
        lastCodes[p.Mobile] = p.Code;
        Console.WriteLine("SMS to " + p.Mobile + ": your verification code is " + p.Code);
    }
}
