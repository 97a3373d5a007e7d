/*
 * Defines the abstract base for table column sources and the sort entry that refers to one.
 * CurveSourceEntity has no members, so a source is told apart only by its subclass and that
 * subclass's own properties. SortOrderEntity is a DataContract whose KnownType list lets its
 * abstract-typed Source hold the listed concrete source types during serialization.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// Carries no data and no DataContract attribute; subclasses such as
    /// GeneralVariableSourceEntity hold all the source details.
    /// </summary>
    public abstract class CurveSourceEntity
    {
    }

    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))] 
    [KnownType(typeof(UserDefinedVariableSourceEntity))] 
    [KnownType(typeof(BoundaryValuesSourceEntity))] 
    [KnownType(typeof(FormulaPointSourceEntity))] 
    [KnownType(typeof(CurrentXValueSourceEntity))] 
    [KnownType(typeof(NormalizedCurveAnalysisSourceEntity))] 
    [KnownType(typeof(PlaResultColumnEntity))] 
    [KnownType(typeof(PlaSettingsColumnEntity))] 
    [KnownType(typeof(Ec50SettingColumnEntity))] 
    [KnownType(typeof(Ec50ResultColumnEntity))]
    public class SortOrderEntity
    {
        [DataMember]
        public bool Inverted { get; set; }

        /// <summary>
        /// Typed as the abstract base, so the concrete source must resolve to a known type or
        /// serialization fails.
        /// </summary>
        [DataMember]
        public CurveSourceEntity Source { get; set; }
    }
}
