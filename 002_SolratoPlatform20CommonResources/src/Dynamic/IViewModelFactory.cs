using System.Windows;

namespace Solrato.Platform20.Common.Resources.Dynamic;

/// <summary>
/// Resources holds the default resources for the created view models. The parameter lets each call
/// choose a variant, such as a detail mode.
/// </summary>
public interface IViewModelFactory<TParameter, TOutput>
{
    /// <summary>
    /// View models' default resources.
    /// </summary>
    ResourceDictionary Resources { get; }
    
    /// <summary>
    /// Creates a new <see cref="TOutput"/> instance.
    /// </summary>
    /// <param name="parameter">
    ///     The parameter (e.g. for setting a detail mode).
    /// </param>
    /// <returns>
    ///     A new <see cref="TOutput"/> instance.
    /// </returns>
    TOutput CreateViewModel(TParameter parameter);
}
