namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// Alignment detail that points to a report point through a key made of an injection position,
    /// a report point type string and a named sub-injection.
    /// </summary>
    public class ReportPointDetailEntity : AlignmentDetailEntity
    {
        /// <summary>
        /// Unlike the other constructor, this one sets neither AlignmentDetailType nor the key, so
        /// both keep the values that the base class and the defaults give them.
        /// </summary>
        public ReportPointDetailEntity()
        {
        }

        public ReportPointDetailEntity(ReportPointKeyEntity reportPointKeyEntity)
        {
            ReportPointKeyEntity = reportPointKeyEntity;
            AlignmentDetailType = AlignmentDetailType.ReportPointDetail;
        }

        public ReportPointKeyEntity ReportPointKeyEntity { get; set; }
    }

    public class ReportPointKeyEntity
    {
        /// <summary>
        /// CurveInjection and Enums resolve through the enclosing EvaluationCommon namespace, so no
        /// using directive is needed for these partly qualified names.
        /// </summary>
        public CurveInjection.InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }
        public string ReportPointType { get; set; }
        public Enums.NamedSubInjectionTypeDal NamedSubInjection { get; set; }
    }
}
