using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
  /// <summary>
  /// This class defines a custom variable.
  /// </summary>
  [DataContract]
    public class CustomVariable
  {
    /// <summary>
    /// Name and Id are both stored, and nothing here enforces that they are unique.
    /// </summary>
    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public int Id { get; set; }

    [DataMember]
    public VariableValueType ValueType { get; set; }

    /// <summary>
    /// Holds the value belonging to this variable.
    /// </summary>
    [DataMember]
    public object Value { get; set; }
  }
}
