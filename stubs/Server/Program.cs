// Stand-in for the operator's API server that the app talks to (the real one can't be had here),
// with the customer-care web chat (IPCC) and the billing pages (payment gateway, NAPAS) beside it.
// It serves, at its root, every controller path that the app's legacy services call
// (`profile/profile` -> http://127.0.0.1:5080/profile/profile; absolute `.../api/v1/...` URLs arrive
// rebased by the app's HTTP core). Every answer is computed from the state loaded from data.json
// (beside it; never rewritten) and changed by the requests. The SMS and e-mails that the operator
// would send (OTP codes, verification links) are printed on the console as `[sms]`/`[mail]` lines.
// Payments through the gateway or NAPAS are billing services: they stay unpaid here.
// Start: dotnet run --project stubs/Server [--urls http://127.0.0.1:PORT]
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:5080");
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
State.Load(Path.Combine(AppContext.BaseDirectory, "data.json"));
Account.Map();
Catalogue.Map();
Billing.Map();
Care.Map();
app.Run(Api.Handle);
app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("[server] listening on " + string.Join(", ", app.Urls)));
app.Run();

/// <summary>Routes by verb and controller path; one request at a time changes the state.</summary>
static class Api
{
    static readonly List<(string Verb, string Path, bool Prefix, Func<Req, object> Handle)> Routes = new();
    static readonly JsonSerializerOptions Json = new() { PropertyNamingPolicy = null, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Get(string path, Func<Req, object> handle) => Add("GET", path, handle);
    public static void Post(string path, Func<Req, object> handle) => Add("POST", path, handle);

    static void Add(string verb, string path, Func<Req, object> handle)
    {
        var prefix = path.EndsWith("/*");
        Routes.Add((verb, prefix ? path[..^2] : path, prefix, handle));
    }

    public static async Task Handle(HttpContext c)
    {
        // Paths arrive with doubled slashes (`napas//trx/...`) and trailing slashes (`recommended/`).
        var path = Regex.Replace(c.Request.Path.Value ?? "", "/{2,}", "/").Trim('/', ' ');
        var route = Routes.FirstOrDefault(r => r.Verb == c.Request.Method
            && (r.Path == path || r.Prefix && path.StartsWith(r.Path + "/")));
        var body = await new StreamReader(c.Request.Body).ReadToEndAsync();
        object result;
        int code = 200;
        if (route.Handle == null)
        {
            code = 404;
            result = new { Status = false, Message = "No such service: " + c.Request.Method + " " + path };
        }
        else
        {
            var req = new Req(c, body, route.Prefix ? path[(route.Path.Length + 1)..] : "");
            lock (State.Lock)
            {
                try { result = route.Handle(req); }
                catch (Fail fail) { code = fail.Code; result = new { Status = false, Message = fail.Message }; }
            }
        }
        var query = c.Request.QueryString.Value ?? "";
        Console.WriteLine($"[api] {c.Request.Method} {path}{(query.Length > 80 ? query[..77] + "..." : query)} -> {code}");
        c.Response.StatusCode = code;
        if (result is Html html)
        {
            c.Response.ContentType = "text/html; charset=utf-8";
            await c.Response.WriteAsync(html.Text);
        }
        else if (result is byte[] bytes)
        {
            c.Response.ContentType = "image/jpeg";
            await c.Response.Body.WriteAsync(bytes);
        }
        else
        {
            c.Response.ContentType = "application/json; charset=utf-8";
            await c.Response.WriteAsync(JsonSerializer.Serialize(result, Json));
        }
    }

    public static Html Page(string title, params string[] lines) =>
        new("<html><head><meta charset=\"utf-8\"><title>" + Esc(title) + "</title></head><body><h2>" + Esc(title) + "</h2>"
            + string.Concat(lines.Select(l => "<p>" + Esc(l) + "</p>")) + "</body></html>");

    static string Esc(string text) => System.Net.WebUtility.HtmlEncode(text);
}

record Html(string Text);

/// <summary>An error answer: the status code and the message the app shows.</summary>
class Fail : Exception
{
    public int Code;
    public Fail(string message, int code = 200) : base(message) { Code = code; }
}

/// <summary>One request: its JSON body (or `inputParam`), query, headers, and the subscriber it is for.</summary>
class Req
{
    public readonly HttpContext C;
    public readonly JsonObject Body;
    public readonly string Rest;

    public Req(HttpContext c, string body, string rest)
    {
        C = c;
        Rest = rest;
        if (string.IsNullOrWhiteSpace(body)) body = c.Request.Query["inputParam"];
        try { Body = JsonNode.Parse(body ?? "") as JsonObject; } catch (JsonException) { }
        Body ??= new JsonObject();
    }

    /// <summary>The first non-empty value among the names, from the body (any case), else the query.</summary>
    public string S(params string[] names)
    {
        foreach (var name in names)
        {
            var node = Body.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
            if (node is JsonValue && node.ToString() != "") return node.ToString().Trim();
            string query = C.Request.Query[name];
            if (!string.IsNullOrEmpty(query)) return query.Trim();
        }
        return null;
    }

    public long N(params string[] names) =>
        long.TryParse(Regex.Replace(S(names) ?? "", @"[.,]00$|[^0-9-]", ""), out var value) ? value : 0;

    public List<string> List(string name) =>
        (Body.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value as JsonArray)
            ?.Select(n => n?.ToString()).ToList() ?? new List<string>();

    public string Bearer
    {
        get
        {
            string header = C.Request.Headers.Authorization;
            return header?.StartsWith("Bearer ") == true ? header[7..].Trim() : null;
        }
    }

    /// <summary>The subscriber: by the secret key in the body, else the bearer token, else (no credentials sent) the number.</summary>
    public Subscriber Who
    {
        get
        {
            var key = S("secretKey", "key", "secretkey", "secret", "SECRET_KEY");
            if (key != null && State.Keys.TryGetValue(key, out var byKey)) return byKey;
            if (Bearer != null && State.Tokens.TryGetValue(Bearer, out var byToken)) return byToken;
            if (key != null || Bearer != null) return null;
            return State.Find(S("msisdn", "MSISDN", "loginmsisdn"));
        }
    }

    public Subscriber Need() => Who ?? throw new Fail("Your session has expired. Please log in again.", 401);

    public string Base => $"{C.Request.Scheme}://{C.Request.Host}/";
}

/// <summary>The server's state: the data file, then what the requests change.</summary>
static class State
{
    public static readonly object Lock = new();
    public static Data D;
    public static readonly Dictionary<string, Subscriber> Tokens = new(), Keys = new();
    public static readonly Dictionary<string, (string Code, DateTime Until)> Otps = new();
    public static readonly Dictionary<string, Order> Orders = new();
    public static readonly Dictionary<string, string> IpLogins = new(), IpTokens = new();
    public static int NextId = 1;

    public static void Load(string file)
    {
        D = JsonSerializer.Deserialize<Data>(File.ReadAllText(file),
            new JsonSerializerOptions { PropertyNameCaseInsensitive = true, IncludeFields = true });
        var now = DateTime.Now;
        foreach (var s in D.Subscribers)
        {
            s.ValidUntil = now.Date.AddDays(s.ValidDays);
            s.Packages.ForEach(p => p.Expiry = now.Date.AddDays(p.Days));
            s.Promotions.ForEach(p => p.Expiry = now.Date.AddDays(p.Days));
            foreach (var t in s.Purchases.Concat(s.Topups).Concat(s.Transfers)) t.Date = now.AddDays(-t.DaysAgo).AddHours(-2);
            foreach (var u in s.Calls.Concat(s.Sms)) u.Date = now.AddDays(-u.DaysAgo).AddHours(-3);
            foreach (var n in s.Notifications) { n.Id = NextId++; n.Date = now.AddDays(-n.DaysAgo); }
        }
        Console.WriteLine($"[server] {D.Subscribers.Count} subscribers, {D.Products.Count} products, {D.Vouchers.Count(v => !v.Used)} unused vouchers from {file}");
    }

    /// <summary>A number in the form the data file keeps (62...), from any of 62..., +62..., 0....</summary>
    public static string Number(string text)
    {
        var digits = Regex.Replace(text ?? "", "[^0-9]", "");
        return digits.StartsWith("0") ? "62" + digits[1..] : digits;
    }

    public static Subscriber Find(string msisdn) =>
        string.IsNullOrEmpty(msisdn) ? null : D.Subscribers.FirstOrDefault(s => s.Msisdn == Number(msisdn));

    public static Item Product(string id) => D.Products.Concat(D.TopupProducts).FirstOrDefault(p => p.Id == id);

    public static (string Token, string Key) Login(Subscriber s, string deviceId)
    {
        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        var key = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16)); // an AES-128 key, as the app's Cryptographer uses it
        Tokens[token] = s;
        Keys[key] = s;
        s.FirstLogin ??= DateTime.Now;
        s.LastLogin = DateTime.Now;
        if (!string.IsNullOrEmpty(deviceId) && !s.Devices.Contains(deviceId)) s.Devices.Add(deviceId);
        return (token, key);
    }

    public static void Notify(Subscriber s, string title, string message, string link = null) =>
        s.Notifications.Add(new Note { Id = NextId++, Title = title, Message = message, Link = link, Date = DateTime.Now });

    public static string Money(long value) => value.ToString("N0", CultureInfo.InvariantCulture) + " VND";
    public static string Day(DateTime date) => date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
    public static string Stamp(DateTime date) => date.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
    public static string Random6() => RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
}

// The data file's shape (fields are read case-insensitively); the fields without a JSON source are state.
class Data
{
    public Config Config = new();
    public List<Method> PaymentMethods = new(), BillPaymentMethods = new();
    public List<Vendor> Vendors = new();
    public List<Category> Categories = new();
    public List<Item> Products = new(), TopupProducts = new();
    public List<string> Recommended = new(), ShakePromos = new();
    public Reward WelcomeReward = new();
    public Campaign Campaign092 = new();
    public List<Voucher> Vouchers = new();
    public Dictionary<string, string> ShortLinks = new();
    public List<Store> Stores = new();
    public List<Subscriber> Subscribers = new();
}
class Config { public string LatestVersion, MinimumVersion, UpdateLink, CallCentre, CareEmail, CareEmailSubject, TransferInfo; public long TransferFee; }
class Method { public string Code, Name; public bool Gateway; }
class Vendor { public string Id, Name; }
class Category { public int Id; public string Key, Name; public List<string> Banners = new(); public List<Section> Subcategories = new(); }
class Section { public int Id, IsCard; public string Name; public List<string> Products = new(); }
class Plan { public string Name; public long Price; }
class Item
{
    public string Id, Name, Vendor, Group, Description, HowTo;
    public long Price, Quota, VoiceQuota;
    public int ValidityDays, Ratings;
    public double Rating;
    public bool Transferable, Stoppable, Shareable, Renewable;
    public List<string> Payments = new();
    public List<Plan> Plans;
}
class Reward { public string ProductId, Title, Description; }
class Campaign { public List<string> Data = new(), Voice = new(), Combo = new(); }
class Voucher { public string Code, UsedBy; public long Amount; public bool Used; }
class Store { public string Name, Address, Hours; }
class Subscriber
{
    public string Msisdn, Name, ProfileName, Type, CallPlan, Email, PendingEmail, Password, Hobby, AccountNumber, DukcapilName;
    public long Balance, CreditLimit, Unbilled;
    public int ValidDays, Points, Language;
    public bool MicComplete, Ebill, RewardRedeemed;
    public Dictionary<string, string> Social = new();
    public Segment Segment;
    public List<Package> Packages = new();
    public List<Promo> Promotions = new();
    public List<Txn> Purchases = new(), Topups = new(), Transfers = new();
    public List<Usage> Calls = new(), Sms = new();
    public List<Note> Notifications = new();
    public List<Invoice> Invoices = new();
    public List<Member> ShareMembers = new();
    public List<string> Wishlist = new(), Viewed = new(), Devices = new(), DeviceTokens = new();
    public DateTime ValidUntil;
    public DateTime? FirstLogin, LastLogin;
    public byte[] Picture;
    public string ShakeOffer, VerifyToken, ResetToken;
    public bool IsPrepaid => Type == "Prepaid";
    public bool IsPostpaid => Type == "Postpaid";
}
class Segment { public string Title, Description; }
class Package { public string ProductId, Name, Group, SharedBy; public long Quota, Remaining; public int Days; public DateTime Expiry; public bool Stopped; }
class Promo { public string Type, Name; public long Value; public int Days; public DateTime Expiry; }
class Txn { public string ProductId, Name, Target; public long Price; public int DaysAgo; public DateTime Date; }
class Usage { public string Number; public int Minutes, DaysAgo; public long Charge; public DateTime Date; }
class Note { public int Id, DaysAgo; public string Title, Message, Link; public bool Read; public DateTime Date; }
class Invoice { public string Number; public int MonthsAgo; public long Amount, Paid; }
class Member { public string Msisdn; public long QuotaMb; }
class Order { public string Id, Msisdn, Kind; public long Amount; public string Status = "PROCESSING"; }
