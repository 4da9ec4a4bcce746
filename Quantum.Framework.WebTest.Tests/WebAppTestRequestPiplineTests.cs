/*
 * Checks that the test pipeline register drops the request-statistics and dev-proxy steps from a
 * named step collection, keeps every other step, and accepts a collection where those names are
 * absent.
 */
using Microsoft.AspNetCore.Builder;
using Quantum.Framework.WebApp.Hosting;
using Xunit;

namespace Quantum.Framework.WebTest.Tests;

public class WebAppTestRequestPiplineTests
{
    [Fact]
    public void Drops_statistics_and_dev_proxy_and_passes_absent_names()
    {
        Action<IApplicationBuilder> step = _ => { };
        var pipline = new WebAppTestRequestPipline();
        var steps = new QuantumRequestPiplineCollection { ["RequestStatisticsMiddleware"] = step, ["UseDevProxy"] = step, ["UseRouting"] = step };
        Assert.Equal(["UseRouting"], pipline.Configure(steps, null!, null!).Keys);
        Assert.Equal(["UseRouting"], pipline.Configure(new() { ["UseRouting"] = step }, null!, null!).Keys);
    }
}
