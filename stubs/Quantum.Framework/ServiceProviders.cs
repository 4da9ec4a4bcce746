// Stand-in for the Quantum.Framework package: the Autofac container, filled from the service collection alone.
using Autofac.Extensions.DependencyInjection;

namespace Quantum.Framework.ServiceProviders;

public class QuantumServcieProviderFactory : AutofacServiceProviderFactory;
