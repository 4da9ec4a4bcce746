// Stand-in for the Quantum.Framework package: loggers that write to an xUnit test's output.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Xunit.Abstractions;

namespace Quantum.Framework.Testing;

public class XunitTestLogger(string category, Func<ITestOutputHelper?> output) : ILogger
{
    internal static ITestOutputHelper? LatestOutput { get; private set; }

    public static XunitTestLogger Create(ITestOutputHelper testOutputHelper)
    {
        LatestOutput = testOutputHelper;
        return new XunitTestLogger("Bootstrap", () => testOutputHelper);
    }

    public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;

    public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None;

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
    {
        try
        {
            output()?.WriteLine($"{logLevel} {category}: {formatter(state, exception)}{(exception is null ? "" : Environment.NewLine + exception)}");
        }
        catch (InvalidOperationException)
        {
            // The test that owns this output has finished; the host outlives it.
        }
    }
}

public sealed class XunitTestLoggerProvider : ILoggerProvider
{
    public ILogger CreateLogger(string categoryName) => new XunitTestLogger(categoryName, () => XunitTestLogger.LatestOutput);

    public void Dispose()
    {
    }
}

public static class XunitLoggingServiceExtensions
{
    public static void AddXunitLogging(this IServiceCollection services) =>
        services.TryAddEnumerable(ServiceDescriptor.Singleton<ILoggerProvider, XunitTestLoggerProvider>());
}
