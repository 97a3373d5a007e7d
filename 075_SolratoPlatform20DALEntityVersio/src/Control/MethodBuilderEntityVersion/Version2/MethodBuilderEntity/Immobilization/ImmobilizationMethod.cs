/*
 * Method subclass for immobilization adding a stored chip name, a custom mode flag and an analysis
 * temperature, all data members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class ImmobilizationMethod : Method
    {
        #region Members

        private int _analysisTemerature;

        #endregion

        #region Properties

        [DataMember]
        public string StoredChip { get; set; }

        [DataMember]
        public bool IsCustomMode { get; set; }

        /// <summary>
        /// Backed by a plain field; it is serialized under this property's name, not the field's.
        /// </summary>
        [DataMember]
        public int AnalysisTemperature
        {
            get { return _analysisTemerature; }
            set { _analysisTemerature = value; }
        }

        #endregion
    }
}
