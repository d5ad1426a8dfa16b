// Stand-in for the app's servers, which can't be had here: the activation (licence) server, which
// always refuses a code, the sound-list server and the sound files, served from the folder sounds/.
using System.Text.Json;
using Microsoft.Extensions.FileProviders;

public static class Server
{
    public static void Main(string[] args) => Start(args).WaitForShutdown();

    public static WebApplication Start(params string[] args)
    {
        var app = WebApplication.Create(args);
        var sounds = Path.Combine(AppContext.BaseDirectory, "sounds");
        app.MapPost("/cmsgames/Access.php", () => "Code Refused");
        app.MapPost("/cmsgames/SoundList.php", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            var list = JsonSerializer.Serialize(Directory.GetFiles(sounds, "*." + form["audio_type"].ToString().ToLowerInvariant())
                .Order().Select(file => new { Name = Path.GetFileNameWithoutExtension(file), Url = $"{request.Host}/sounds/{Path.GetFileName(file)}" }));
            return form["list"] == list + "s" ? "UpToDate" : list;
        });
        app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(sounds), RequestPath = "/sounds" });
        app.Start();
        return app;
    }
}
