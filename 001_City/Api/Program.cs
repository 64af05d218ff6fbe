/*
 * Hosts the API: controllers that read and write enums as their names in JSON, one shared
 * CityDataStore and one shared session service, with the UseDemoTokenAuth middleware placed ahead
 * of the controller endpoints.
 */
using System.Text.Json.Serialization;
using City.Middleware;
using City.Services;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllers()
    .AddJsonOptions(o => o.JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter()));
builder.Services.AddSingleton<CityDataStore>();
builder.Services.AddSingleton<IDemoSessionService, DemoSessionService>();

var app = builder.Build();

app.UseDemoTokenAuth();
app.MapControllers();

app.Run();

public partial class Program { }
