// Stand-in for the back office that commands the lockers: an ASP.NET Core program serving one SignalR
// hub at /hub, on the address given with --urls, with its state read from backoffice.json beside it.
using System;
using System.IO;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace BackOffice
{
    public class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.AddSignalR();
            var data = JsonSerializer.Deserialize<BackOfficeData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "backoffice.json")));
            builder.Services.AddSingleton(data);
            var app = builder.Build();
            app.MapHub<BackOfficeHub>("/hub");
            return app;
        }
    }
}
