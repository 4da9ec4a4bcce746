/*
 * Builds the integration-test host for a web entry point on top of WebApplicationFactory. The base
 * class calls CreateHostBuilder, then ConfigureWebHost, then CreateHost, which builds the host.
 * The ConfigureServices callbacks registered along the way run only during that build, in the
 * order they were added. BootstrapLogger must be set before the build because the first services
 * callback dereferences it.
 */
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Quantum.Framework.Core.NetCore.WebHostV4;
using Quantum.Framework.Infrastructure;
using Quantum.Framework.Infrastructure.TypeFinders;
using Quantum.Framework.ServiceProviders;
using Quantum.Framework.Testing;
using Quantum.Framework.WebApp.Hosting;
using System.Diagnostics.CodeAnalysis;

namespace Quantum.Framework.WebTest;

[QuantumFramework<WebFrameworkConfig>]
[SuppressMessage("Reliability", "CA2000:丢失范围之前释放对象", Justification = "<挂起>")]
public class QuantumWebApplicationFactory<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicMethods)] TEntryPoint> : WebApplicationFactory<TEntryPoint> where TEntryPoint : class
{
    /// <summary>
    /// Invoked in a callback that CreateHost adds after the builder's own ones, so registrations
    /// made here come later and can replace framework services where a single service is resolved.
    /// </summary>
    public Action<IServiceCollection>? OnConfigureTestServices { get; set; }

    public QuantumApplicationBuildContext QuantumApplicationBuildContext { get; private set; }

    public XunitTestLogger? BootstrapLogger { get; internal set; } = null;

    protected override IHostBuilder CreateHostBuilder()
    {
        // 初始化框架上下文信息
        QuantumApplicationBuildContext = new QuantumApplicationBuildContext()
        {
            BootstrapLogger = BootstrapLogger!,
            Items = new Dictionary<string, object>(),
        };
        Singleton<QuantumApplicationBuildOptions>.Instance = new QuantumApplicationBuildOptions();
        // Published through Singleton so the services callbacks below, which read the context back
        // from there, get the same instance as the property.
        Singleton<QuantumApplicationBuildContext>.Instance = QuantumApplicationBuildContext;

        // config bootstrap IHost and IConfiguration instance
        var builder = Host.CreateDefaultBuilder();
        builder.UseEnvironment("WebIntgTest");
        builder.QuantumApplicationConfig(QuantumApplicationBuildContext);
        builder.ConfigureQuantumAppHostConfig<IQuantumAppHostConfig>(QuantumApplicationBuildContext);
        builder.LoadConfigureAppConfiguration(QuantumApplicationBuildContext);
        builder.QuantumApplicationConfig(QuantumApplicationBuildContext);

        // ConfigureContainer with autofac and quantum
        builder.UseServiceProviderFactory(new QuantumServcieProviderFactory());
        builder.ConfigureServices((hostBuilderContext, services) =>
        {
            // Singleton<ITypeFinder>.Instance is assigned in CreateHost, which runs before the
            // host builds and therefore before this callback reads it.
            services.AddSingleton(Singleton<ITypeFinder>.Instance);
            // Environment and configuration exist only once the builder runs this callback, so
            // they are copied onto the context here, before Validate runs.
            QuantumApplicationBuildContext.HostEnvironment = hostBuilderContext.HostingEnvironment;
            QuantumApplicationBuildContext.Configuration = hostBuilderContext.Configuration;
            services.AddSingleton(Singleton<QuantumApplicationBuildContext>.Instance);
            QuantumApplicationBuildContext.Validate();
            QuantumApplicationBuildContext.BootstrapLogger!.LogInformation("QuantumApplicationBuildContext inited, ICONFIGRATION IS READY");
        });

        // Configure services
        builder.ConfigureServices((context, services) =>
        {
            services.AddXunitLogging();
            // Kept in a second callback, registered after the first one, so the context is already
            // filled and validated when the framework configures services.
            QuantumContexts.Context.ConfigureServices(services, Singleton<QuantumApplicationBuildContext>.Instance);
        });
        return builder;
    }

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        base.ConfigureWebHost(builder);
        builder.Configure(app =>
        {
            QuantumContexts.Context.ConfigureRequestPipeline(app, new QuantumApplicationBuildOptions());
        });
    }

    protected override IHost CreateHost(IHostBuilder hostBuilder)
    {
        // Must be assigned before base.CreateHost builds the host, because the first services
        // callback registers this instance.
        Singleton<ITypeFinder>.Instance = new DefaultTypeFinder();
        hostBuilder.LoadXunitLogging();
        hostBuilder.ConfigureServices(services =>
        {
            OnConfigureTestServices?.Invoke(services);
        });
        return base.CreateHost(hostBuilder);
    }
}
