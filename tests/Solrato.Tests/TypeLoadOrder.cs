using System.Runtime.CompilerServices;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Solrato.Tests
{
    /// <summary>
    /// Under Mono, WPF's assemblies are missing: once any code lays out a class with a WPF field (the dashboard
    /// element's GridLength), Mono marks that class failed, and every class that holds it in a field fails to load
    /// from then on. The export services name the plot view model, so it is laid out before any test runs.
    /// </summary>
    internal static class TypeLoadOrder
    {
        [ModuleInitializer]
        internal static void LayOutViewModelsFirst() => RuntimeHelpers.RunClassConstructor(typeof(PlotViewModel).TypeHandle);
    }
}
