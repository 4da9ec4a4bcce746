/*
 * Runs the sample app through QuantumWebApplicationFactory and WebTestBase. The tests check that
 * the shared fixture serves it in the WebIntgTest environment, that host logs reach the test
 * output but request-statistics lines do not, that OnConfigureTestServices registrations win, and
 * that a factory never wrapped by WebTestBase fails with an error naming BootstrapLogger.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.DependencyInjection;
using Quantum.Framework.Infrastructure.TypeFinders;
using Xunit;
using Xunit.Abstractions;

namespace Quantum.Framework.WebTest.Tests;

public class WebTestBaseTests(QuantumWebApplicationFactory<SampleController> factory, ITestOutputHelper output)
    : WebTestBase<SampleController>(factory, output)
{
    [Fact]
    public async Task Fixture_factory_serves_the_app_in_WebIntgTest()
    {
        // The controller returns the host environment name, so this string is the environment the
        // factory set.
        Assert.Equal("WebIntgTest", await factory.CreateClient().GetStringAsync("/sample"));
    }

    [Fact]
    public async Task Host_logs_reach_the_test_output_without_request_statistics()
    {
        var recorder = new RecordingOutput();
        using var own = new QuantumWebApplicationFactory<SampleController>();
        // The recorder is handed over before CreateClient, because that first client call starts
        // the host whose log lines are checked.
        _ = new WebTestBase<SampleController>(own, recorder);
        await own.CreateClient().GetStringAsync("/sample");
        Assert.Contains(recorder.Lines, line => line.Contains("QuantumApplicationBuildContext inited"));
        Assert.Contains(recorder.Lines, line => line.Contains("Request starting"));
        Assert.DoesNotContain(recorder.Lines, line => line.Contains("Request statistics"));
    }

    [Fact]
    public void Test_registrations_replace_framework_services()
    {
        var typeFinder = new DefaultTypeFinder();
        using var own = new QuantumWebApplicationFactory<SampleController>
        {
            OnConfigureTestServices = services => services.AddSingleton<ITypeFinder>(typeFinder),
        };
        _ = new WebTestBase<SampleController>(own, output);
        // Assert.Same shows that the host resolves the exact instance from the test callback, not
        // another registration.
        Assert.Same(typeFinder, own.Services.GetRequiredService<ITypeFinder>());
    }

    [Fact]
    public void Factory_without_bootstrap_logger_fails_validation()
    {
        using var own = new QuantumWebApplicationFactory<SampleController>();
        // No WebTestBase was built over this factory, so the error only appears when CreateClient
        // builds the host.
        var error = Assert.Throws<InvalidOperationException>(() => own.CreateClient());
        Assert.Contains("BootstrapLogger", error.Message);
    }

    /// <summary>
    /// Uses a concurrent queue, since the host can log from request threads other than the test's.
    /// </summary>
    private class RecordingOutput : ITestOutputHelper
    {
        public ConcurrentQueue<string> Lines { get; } = new();

        public void WriteLine(string message) => Lines.Enqueue(message);

        public void WriteLine(string format, params object[] args) => WriteLine(string.Format(format, args));
    }
}
