/*
 * Immutable holders for report point values. One type is a single time and relative-response pair,
 * either of which may be null. The other is the set of five named points belonging to a curve.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    internal readonly struct ReportPointDataModel
    {
        public float? Time { get; }

        public double? RelativeResponse { get; }

        public ReportPointDataModel(float? time, double? relativeResponse)
        {
            Time = time;
            RelativeResponse = relativeResponse;
        }
    }

    /// <summary>
    /// Groups the early and late binding points, the early and late stability points, and the
    /// affinity range point. They are held by value, so copies never share state.
    /// </summary>
    internal readonly struct ReportPointsDataModel
    {
        public ReportPointDataModel BindingEarly { get; }

        public ReportPointDataModel BindingLate { get; }

        public ReportPointDataModel StabilityEarly { get; }

        public ReportPointDataModel StabilityLate { get; }

        public ReportPointDataModel AffinityRange { get; }

        public ReportPointsDataModel(ReportPointDataModel bindingEarly, ReportPointDataModel bindingLate, ReportPointDataModel stabilityEarly, ReportPointDataModel stabilityLate, ReportPointDataModel affinityRange)
        {
            BindingEarly = bindingEarly;
            BindingLate = bindingLate;
            StabilityEarly = stabilityEarly;
            StabilityLate = stabilityLate;
            AffinityRange = affinityRange;
        }
    }
}
