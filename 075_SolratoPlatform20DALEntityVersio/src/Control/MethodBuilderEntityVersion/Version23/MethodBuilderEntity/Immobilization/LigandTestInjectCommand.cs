using System;
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Class for a Ligand Test Inject Command
    /// </summary>
    [DataContract]
    public class LigandTestInjectCommand : BaseImmobilizationCommand
    {
        #region Properties
               
        /// <summary>
        /// Property for Mix
        /// </summary>
        [DataMember]
        public override bool IsMix
        {
            // These three flags are redeclared as DataMembers so they are serialized for the test
            // inject command.
            get;
            set;
        }

        /// <summary>
        /// Property for IsSolutionVariable
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsMolecularWeightVariable
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable
        {
            get;
            set;
        }

        #endregion
    }
}
