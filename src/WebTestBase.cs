/*
 * Base for xUnit web test classes. xUnit shares one factory per test class, and each test's
 * constructor points the factory's BootstrapLogger at that test's output, which has to happen
 * before the host is first built.
 */
using System.Diagnostics.CodeAnalysis;
using Quantum.Framework.Testing;
using Xunit;
using Xunit.Abstractions;

namespace Quantum.Framework.WebTest
{
    [SuppressMessage("Reliability", "CA2000:丢失范围之前释放对象", Justification = "<挂起>")]
    public class WebTestBase<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicMethods)] TEntryPoint> : IClassFixture<QuantumWebApplicationFactory<TEntryPoint>> where TEntryPoint : class
    {
        public WebTestBase(QuantumWebApplicationFactory<TEntryPoint> factory, ITestOutputHelper testOutputHelper)
        {
            factory.BootstrapLogger = XunitTestLogger.Create(testOutputHelper);
        }
    }
}
