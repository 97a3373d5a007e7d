/*
 * Test-injection immobilization command. Its only additions over BaseImmobilizationCommand are
 * overrides of the mix, solution-variable and molecular-weight-variable flags, each marked here
 * for serialization. The class is not sealed.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Test injection just for information of captured answer value (target level)
    /// </summary>
    [DataContract]
    public class LigandTestInjectCommand : BaseImmobilizationCommand
    {
        #region IMix implementation

        [DataMember]
        public override bool IsMix { get; set; }

        #endregion

        #region IEntity23 implementation

        [DataMember]
        public override bool IsSolutionVariable { get; set; }


        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }


        #endregion
    }
}
