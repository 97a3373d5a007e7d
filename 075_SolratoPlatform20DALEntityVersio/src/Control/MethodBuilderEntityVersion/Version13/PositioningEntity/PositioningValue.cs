using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.PositioningEntity
{
  /// <summary>
  /// Class PositioningValue.
  /// </summary>
  [DataContract]
  public class PositioningValue<T>
  {
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="PositioningValue{T}"/> is used.
    /// </summary>
    /// <value><c>true</c> if used; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool Used { get; set; }


    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>The value.</value>
    [DataMember]
    public T Value { get; set; }
  }
}
