// Stand-in for the Quantum.Framework package: process-wide singletons and the application build context.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Quantum.Framework.Infrastructure;

public static class Singleton<T>
{
    public static T Instance { get; set; } = default!;
}

public class QuantumApplicationBuildOptions;

public class QuantumApplicationBuildContext
{
    public ILogger? BootstrapLogger { get; set; }

    public Dictionary<string, object> Items { get; set; } = new();

    public IHostEnvironment? HostEnvironment { get; set; }

    public IConfiguration? Configuration { get; set; }

    public void Validate()
    {
        var missing = BootstrapLogger is null ? nameof(BootstrapLogger)
            : HostEnvironment is null ? nameof(HostEnvironment)
            : Configuration is null ? nameof(Configuration)
            : null;
        if (missing is not null)
        {
            throw new InvalidOperationException($"QuantumApplicationBuildContext.{missing} is not set.");
        }
    }
}
