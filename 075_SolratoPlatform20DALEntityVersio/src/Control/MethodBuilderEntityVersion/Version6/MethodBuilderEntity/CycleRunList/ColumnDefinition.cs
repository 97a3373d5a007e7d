// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CycleRunList
{
  /// <summary>
  /// Names one cycle run list column by its command and its variable.
  /// </summary>
  public class ColumnDefinition
  {
    public string CommandName { get; set; }

    public string VariableName { get; set; }
  }
}
