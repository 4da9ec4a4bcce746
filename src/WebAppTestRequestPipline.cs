/*
 * Adjusts the request pipeline for web tests by removing two named entries from the collection it
 * is given, then returns that same collection.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Quantum.Framework.Infrastructure;
using Quantum.Framework.WebApp.Hosting;

namespace Quantum.Framework.WebTest;

public class WebAppTestRequestPipline : IQuantumRequestPiplineRegister
{
    public QuantumRequestPiplineCollection Configure(QuantumRequestPiplineCollection piplineActions, IConfiguration configuration, IHostEnvironment hostEnvironment)
    {
        piplineActions.Remove("RequestStatisticsMiddleware");
        piplineActions.Remove("UseDevProxy");
        return piplineActions;
    }
}
