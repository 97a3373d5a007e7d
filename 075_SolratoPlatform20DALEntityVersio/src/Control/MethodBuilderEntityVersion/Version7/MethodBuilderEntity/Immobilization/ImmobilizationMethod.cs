/*
 * Method for immobilization that adds a stored chip name, a custom mode flag and an analysis
 * temperature; AnalysisTemperature passes straight through to its private field.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization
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
        public int AnalysisTemperature
        {
            get => _analysisTemerature;
            set => _analysisTemerature = value;
        }
    }
}
