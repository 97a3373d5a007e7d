/*
 * Extends Method with a stored chip name, a custom-mode flag and an analysis temperature, all
 * serialized.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class ImmobilizationMethod: Method
    {
        /// <summary>
        /// Backs AnalysisTemperature; the property reads and writes it with no check, so any int
        /// passes.
        /// </summary>
        int _analysisTemerature;
        [DataMember]
        public string StoredChip { get; set; }
        [DataMember]
        public bool IsCustomMode { get; set; }
        [DataMember]
        public int AnalysisTemperature
        {
            get { return _analysisTemerature; }
            set { _analysisTemerature = value; }
        }
    }
}
