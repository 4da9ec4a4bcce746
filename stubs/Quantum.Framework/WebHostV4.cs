// Stand-in for the Quantum.Framework package: the host bootstrap. Host.CreateDefaultBuilder already loads the
// appsettings files of the content root and the stand-in adds no settings, so these return the builder unchanged.
using Microsoft.Extensions.Hosting;
using Quantum.Framework.Infrastructure;

namespace Quantum.Framework.Core.NetCore.WebHostV4;

public class QuantumFrameworkAttribute<TConfig> : Attribute;

public class WebFrameworkConfig;

public interface IQuantumAppHostConfig;

public static class QuantumHostBuilderExtensions
{
    public static IHostBuilder QuantumApplicationConfig(this IHostBuilder builder, QuantumApplicationBuildContext context) => builder;

    public static IHostBuilder ConfigureQuantumAppHostConfig<T>(this IHostBuilder builder, QuantumApplicationBuildContext context) => builder;

    public static IHostBuilder LoadConfigureAppConfiguration(this IHostBuilder builder, QuantumApplicationBuildContext context) => builder;
}
