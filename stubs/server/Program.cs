// Stand-in for the app's backend server (www.arcolor.example): SMS codes, the account calls and the
// download folders. Users and codes live in memory; an "SMS" is a line on standard output.
// Run: dotnet run --project stubs/server -- --urls http://127.0.0.1:8090 (the app uses it as http_proxy).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
WebApplication app = builder.Build();

Dictionary<string, User> users = new Dictionary<string, User>();
Dictionary<string, (string Code, DateTime Expires)> codes = new Dictionary<string, (string Code, DateTime Expires)>();
string ttlText = Environment.GetEnvironmentVariable("SMS_CODE_TTL_SECONDS");
double ttl = string.IsNullOrEmpty(ttlText) ? 300 : double.Parse(ttlText, CultureInfo.InvariantCulture);

string NewToken() => Guid.NewGuid().ToString("N");

// 0 right, 1 no code for the number, 2 expired, 3 wrong.
int CheckCode(string mobile, string check)
{
    if (!codes.TryGetValue(mobile, out var c))
        return 1;
    if (DateTime.UtcNow > c.Expires)
        return 2;
    return c.Code == check ? 0 : 3;
}

// Account calls: the form field data holds JSON; the handler gets it and the user of its mobile (or null).
void Account(string path, Func<JsonNode, string, User, object> handle)
{
    app.MapPost(path, async (HttpRequest req) =>
    {
        JsonNode j = JsonNode.Parse((string)(await req.ReadFormAsync())["data"]);
        string mobile = (string)j["mobile"];
        lock (users)
        {
            return Results.Json(handle(j, mobile, users.GetValueOrDefault(mobile)));
        }
    });
}

app.MapPost("/sendsms.php", async (HttpRequest req) =>
{
    string mobile = (await req.ReadFormAsync())["data"];
    string code = Random.Shared.Next(10000).ToString("D4");
    lock (users)
    {
        codes[mobile] = (code, DateTime.UtcNow.AddSeconds(ttl));
    }
    Console.WriteLine("SMS to " + mobile + ": " + code);
    Console.Out.Flush();
    return Results.Json(new { state = 1 });
});

Account("/arapp/appRegister.php", (j, mobile, u) =>
{
    if (u != null)
        return new { state = 2 };
    int r = CheckCode(mobile, (string)j["check"]);
    if (r != 0)
        return new { state = r == 2 ? 4 : 3 };
    u = new User { Nickname = (string)j["nickname"], Password = (string)j["password"], Token = NewToken() };
    users[mobile] = u;
    return new { state = 1, token = u.Token };
});

Account("/arapp/appLogin.php", (j, mobile, u) =>
{
    if (u == null)
        return new { state = 2 };
    bool ok = j["password"] != null ? (string)j["password"] == u.Password : (string)j["token"] == u.Token;
    if (!ok)
        return new { state = 3 };
    u.Token = NewToken();
    return new { state = 1, nickname = u.Nickname, token = u.Token };
});

Account("/arapp/findpwd.php", (j, mobile, u) =>
{
    int r = u == null ? 1 : CheckCode(mobile, (string)j["check"]);
    if (r != 0)
        return new { state = r + 1 };
    u.Password = (string)j["password"];
    u.Token = NewToken();
    return new { state = 1, token = u.Token, nickname = u.Nickname };
});

Account("/arapp/changepwd.php", (j, mobile, u) =>
{
    if (u == null)
        return new { state = 2 };
    if ((string)j["password"] != u.Password)
        return new { state = 3 };
    u.Password = (string)j["newPassword"];
    u.Token = NewToken();
    return new { state = 1, token = u.Token };
});

Account("/arapp/changeNickname.php", (j, mobile, u) =>
{
    if (u == null)
        return new { state = 2 };
    if ((string)j["token"] != u.Token)
        return new { state = 3 };
    u.Nickname = (string)j["nickname"];
    return new { state = 1 };
});

// Download folders: stubs/server/arapp/<Platform>/ under the content root (the project folder).
string root = Path.Combine(builder.Environment.ContentRootPath, "arapp");
foreach (string platform in new[] { "Android", "Ios" })
{
    app.MapMethods("/arapp/" + platform + "/{**path}", new[] { "GET", "POST" }, (string path) =>
    {
        string file = Path.Combine(root, platform, path ?? "");
        return File.Exists(file) ? Results.File(file, "application/octet-stream") : Results.NotFound();
    });
}

app.Run();

class User
{
    public string Nickname;
    public string Password;
    public string Token;
}
