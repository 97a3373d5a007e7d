/*
 * Method subclass for immobilization that adds a StoredChip string, a custom mode flag and an
 * integer analysis temperature. AnalysisTemperature only reads and writes its backing field and
 * does no range check.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization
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
            get
            {
                return _analysisTemerature;
            }
            set 
            {
                _analysisTemerature = value;
            }
        }
    }
}
