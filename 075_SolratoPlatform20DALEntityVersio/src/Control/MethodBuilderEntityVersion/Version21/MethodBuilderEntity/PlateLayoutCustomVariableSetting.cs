/*
 * Pairs a custom variable name with a flag saying whether the plate layout uses it.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity
{
    [DataContract]
    public class PlateLayoutCustomVariableSetting
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool UseVariable { get; set; }
    }
}
