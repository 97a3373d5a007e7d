/*
 * Declares two serializable command entities for the data contract serializer. Enhancement stores
 * its own settings as auto-properties that override the base command. General adds nothing to the
 * analyte command it derives from.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Each override below keeps its value in this class's own backing field instead of using the
    /// base implementation. Only members tagged [DataMember] are written out.
    /// </summary>
    [DataContract]
    public sealed class EnhancementCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable
        {
            get;
            set;
        }


        [DataMember]
        public override string SolutionName
        {
            get;
            set;
        }


        [DataMember]
        public override int FlowRate
        {
            get;
            set;
        }


        [DataMember]
        public override bool IsFlowRateVariable
        {
            get;
            set;
        }


        [DataMember]
        public override bool IsConcentrationVariable
        {
            get;
            set;
        }


        [DataMember]
        public override bool IsMolecularWeightVariable
        {
            get;
            set;
        }


        /// <summary>
        /// Nullable, so an unset concentration (null) stays distinct from 0.
        /// </summary>
        [DataMember]
        public double? Concentration
        {
            get;
            set;
        }


        /// <summary>
        /// Nullable, so an unset molecular weight (null) stays distinct from 0.
        /// </summary>
        [DataMember]
        public double? MolecularWeight
        {
            get;
            set;
        }


        [DataMember]
        public override int ContactTime
        {
            get;
            set;
        }


        [DataMember]
        public override bool IsContactTimeVariable
        {
            get;
            set;
        }


        [DataMember]
        public override bool UsePredipPosition
        {
            get;
            set;
        }
    }


    /// <summary>
    /// Has no members of its own. The attribute is still needed because [DataContract] is not
    /// inherited, and it makes this a separate serializable type that carries the members it
    /// inherits.
    /// </summary>
    [DataContract]
    public sealed class GeneralCommand : AnalyteCommand
    {
    }
}
