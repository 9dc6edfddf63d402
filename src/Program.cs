/*
 * Starts the web host with attribute-routed controllers and one WebSessionInfo per request scope.
 */
using GALLANIX.WebServer.Services;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers();
builder.Services.AddScoped<WebSessionInfo>();

WebApplication app = builder.Build();
app.MapControllers();
app.Run();
