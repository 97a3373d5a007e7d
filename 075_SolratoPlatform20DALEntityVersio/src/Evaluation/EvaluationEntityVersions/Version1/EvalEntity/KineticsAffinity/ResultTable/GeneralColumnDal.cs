/*
 * Result table general columns with explicit codes from 0 to 12, marked for data-contract
 * serialization under an empty XML namespace.
 */
using System.Resources;
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract(Namespace = "")]
    public enum GeneralColumnDal
    {
        /// <summary>
        /// EnumMember without a Value writes the member name, so renaming a member changes its
        /// serialized text even though its code stays the same.
        /// </summary>
        [EnumMember]
        Run = 0,
        [EnumMember]
        SeriesName =1,
        [EnumMember]
        Channel=2,
        [EnumMember]
        KineticsModelName=3,
        [EnumMember]
        AffinityModelName=4,
        [EnumMember]
        CurveMarkers=5,
        [EnumMember]
        ImmobilizedLigand=6,
        [EnumMember]
        ImmobilizedLigandLevel=7,
        [EnumMember]
        Temperature=8,
        [EnumMember]
        CyclePurpose=9,
        [EnumMember]
        AcceptState=10,
        [EnumMember]
        ControlRmax=11,
        [EnumMember]
        ControlMolecularWeight=12
    }
}
