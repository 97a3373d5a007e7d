/*
 * Method subclass for immobilization that adds a stored chip name, a custom mode flag and an
 * analysis temperature. AnalysisTemperature only reads and writes its backing field.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class ImmobilizationMethod : Method
    {
        private int _analysisTemerature;

        [DataMember]
        public string StoredChip { get; set; }

        [DataMember]
        public bool IsCustomMode { get; set; }

        [DataMember]
        public int AnalysisTemperature { get { return _analysisTemerature; } set { _analysisTemerature = value; } }
    }
}
