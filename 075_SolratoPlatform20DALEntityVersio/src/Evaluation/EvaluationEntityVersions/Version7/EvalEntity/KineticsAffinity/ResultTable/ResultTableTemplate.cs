namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.ResultTable
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>Well-known result table column set</summary>
    [DataContract]
    [KnownType(typeof(ParameterDefinitionColumnEntity))]
    [KnownType(typeof(GeneralResultColumnEntity))]
    [KnownType(typeof(QualityResultColumnEntity))]
    [KnownType(typeof(InjectResultColumnEntity))]
    // Other concrete type not needed here, used for output only
    public class ResultTableTemplate
    {
        #region  fields.............................................................................

        #endregion

        #region  properties.............................................................................

        /// <summary>Gets the columns</summary>
        [DataMember]
        public List<ResultColumnEntity> Columns { get; private set; }

        #endregion

        /// <summary>Initializes a new instance of the <see cref="ResultTableTemplate"/> class.</summary>
        /// <param name="columns">The columns.</param>
        public ResultTableTemplate(IEnumerable<ResultColumnEntity> columns)
        {
            // Copies the sequence, so later changes to the caller's collection do not change the
            // template. A null columns argument throws ArgumentNullException.
            Columns = new List<ResultColumnEntity>(columns);
        }
    }
}
