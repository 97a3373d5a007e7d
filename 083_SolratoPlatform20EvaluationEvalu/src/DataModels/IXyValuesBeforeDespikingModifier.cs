namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    /// For features like hit links where despiking values need to be added depending on the data model and its factory
    /// </summary>
    public interface IXyValuesBeforeDespikingModifier : IXyValuesBeforeDespikingProvider
    {
        /// <summary>
        /// When set, despiking is applied only to the final sensorgram.
        /// </summary>
        bool IsDespikingOnlyPerformedOnTheFinalSensorgram { get; set; }
        void Clear();

        /// <summary>
        /// Stores the points before and after despiking for one curve, so the values before
        /// despiking can be returned later.
        /// </summary>
        void Add(CurveLogic.IKey curveKey,
            System.Collections.Generic.IReadOnlyList<float> xValuesBefore,
            System.Collections.Generic.IReadOnlyList<double> yValuesBefore,
            System.Collections.Generic.IReadOnlyList<float> xValuesAfter,
            System.Collections.Generic.IReadOnlyList<double> yValuesAfter);
    }
}
