using System.Windows;
using Solrato.Platform20.Common.Resources.Dynamic;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
  /// <summary>
  /// Factory without resources that hands out the one instance it was given for every parameter.
  /// </summary>
  public sealed class NullViewModelFactory<TParameter, TOutput> : IViewModelFactory<TParameter, TOutput>
  {
    private readonly TOutput _instance;

    public NullViewModelFactory(TOutput instance) => _instance = instance;

    public ResourceDictionary Resources => null;

    public TOutput CreateViewModel(TParameter parameter) => _instance;
  }
}
