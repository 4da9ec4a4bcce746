// Stand-in for the Quantum.Framework package: MVC services and the request pipeline built from named steps.
using System.Diagnostics;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Quantum.Framework.Infrastructure;
using Quantum.Framework.Infrastructure.TypeFinders;

namespace Quantum.Framework.WebApp.Hosting;

public interface IQuantumRequestPiplineRegister
{
    QuantumRequestPiplineCollection Configure(QuantumRequestPiplineCollection piplineActions, IConfiguration configuration, IHostEnvironment hostEnvironment);
}

public class QuantumRequestPiplineCollection : OrderedDictionary<string, Action<IApplicationBuilder>>;

public static class QuantumContexts
{
    public static QuantumContext Context { get; } = new();
}

public class QuantumContext
{
    public void ConfigureServices(IServiceCollection services, QuantumApplicationBuildContext buildContext)
    {
        // Under a test runner the entry assembly is the runner's, so controllers are found by type.
        var mvc = services.AddControllers();
        foreach (var assembly in Singleton<ITypeFinder>.Instance.FindClassesOfType<ControllerBase>().Select(type => type.Assembly).Distinct())
        {
            mvc.AddApplicationPart(assembly);
        }
    }

    public void ConfigureRequestPipeline(IApplicationBuilder app, QuantumApplicationBuildOptions options)
    {
        var services = app.ApplicationServices;
        var logger = services.GetRequiredService<ILogger<QuantumContext>>();
        var steps = new QuantumRequestPiplineCollection
        {
            ["RequestStatisticsMiddleware"] = builder => builder.Use((context, next) =>
            {
                var watch = Stopwatch.StartNew();
                context.Response.OnStarting(() =>
                {
                    logger.LogInformation("Request statistics: {Method} {Path} {StatusCode} in {Elapsed} ms",
                        context.Request.Method, context.Request.Path, context.Response.StatusCode, watch.ElapsedMilliseconds);
                    return Task.CompletedTask;
                });
                return next(context);
            }),
            ["UseRouting"] = builder => builder.UseRouting(),
            ["UseEndpoints"] = builder => builder.UseEndpoints(endpoints => endpoints.MapControllers()),
        };
        foreach (var type in services.GetRequiredService<ITypeFinder>().FindClassesOfType<IQuantumRequestPiplineRegister>())
        {
            var register = (IQuantumRequestPiplineRegister)Activator.CreateInstance(type)!;
            steps = register.Configure(steps, services.GetRequiredService<IConfiguration>(), services.GetRequiredService<IHostEnvironment>());
        }
        foreach (var step in steps.Values)
        {
            step(app);
        }
    }
}
