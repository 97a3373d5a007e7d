using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.Immobilization;
using Method = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.Method;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13
{
  /// <summary>
  /// Class MethodBuilderEntityRoot.
  /// </summary>
  public class MethodBuilderEntityRoot : EntityRoot
  {
    /// <summary>
    /// Gets or sets the method entity.
    /// </summary>
    /// <value>The method entity.</value>
    public Method MethodEntity { get; set; }

    /// <summary>
    /// Gets or sets the immobilization method entity.
    /// </summary>
    /// <value>The immobilization method entity.</value>
    public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }
  }
}
