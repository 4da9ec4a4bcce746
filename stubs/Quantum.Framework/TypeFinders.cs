// Stand-in for the Quantum.Framework package: finds the classes of a type among the loaded assemblies.
namespace Quantum.Framework.Infrastructure.TypeFinders;

public interface ITypeFinder
{
    IEnumerable<Type> FindClassesOfType<T>();
}

public class DefaultTypeFinder : ITypeFinder
{
    public IEnumerable<Type> FindClassesOfType<T>() =>
        AppDomain.CurrentDomain.GetAssemblies()
            .Where(assembly => !assembly.IsDynamic)
            .SelectMany(assembly => assembly.GetExportedTypes())
            .Where(type => type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition && typeof(T).IsAssignableFrom(type));
}
