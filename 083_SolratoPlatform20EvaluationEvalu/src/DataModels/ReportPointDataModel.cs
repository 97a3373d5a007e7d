namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

    /// <summary>
    /// One measured point on a curve, identified by its type name and the injection it belongs to;
    /// measured values start unset and are filled in after evaluation.
    /// </summary>
    public class ReportPointDataModel
    {
        public ReportPointDataModel(
            string reportPointType,
            double time,
            int window,
            IInjectionModel injectionModel,
            bool isBaseline,
            int subInjectionIndex,
            int subInjectionCount,
            NamedSubInjectionType namedSubInjection)
        {
            ReportPointType                  = reportPointType;
            Time                             = time;
            Window                           = window;
            // Null means not yet evaluated, which keeps a missing result apart from a real zero
            // response.
            AbsoluteResponse                 = null;
            RelativeResponse                 = null;
            LinearRegressionStandardDeviation = null;
            Slope                             = null;
            StandardDeviation                 = null;
            InjectionModel                    = injectionModel;
            IsBaseline                       = isBaseline;
            SubInjectionIndex               = subInjectionIndex;
            SubInjectionCount                = subInjectionCount;
            NamedSubInjection                = namedSubInjection;

            // A point without an injection gets a key with a null injection part, so two such
            // points that share a type name get equal key inputs.
            var injectionTypeAndIndexAndSubIndex =
                InjectionModel != null
                    ? new InjectionTypeAndIndexAndSubIndexModel(
                        InjectionModel.InjectionTypeAndIndexModel, SubInjectionIndex, SubInjectionCount)
                    : null;

            // The key is fixed at construction and has no setter, so Time may be changed later
            // without affecting lookups by key.
            ReportPointDataModelKey
                = new ReportPointDataModelKey(injectionTypeAndIndexAndSubIndex, ReportPointType);
        }

        public ReportPointDataModelKey ReportPointDataModelKey { get; private set; }

        public string ReportPointType { get; private set; }

        /// <summary>
        /// Unlike the other constructor values, Time stays settable so a point can be moved after
        /// creation.
        /// </summary>
        public double Time { get; set; }

        public int Window { get; private set; }

        public int SubInjectionIndex { get; private set; }

        public int SubInjectionCount { get; private set; }

        public NamedSubInjectionType NamedSubInjection { get; }

        public IInjectionModel InjectionModel { get; private set; }

        public bool HasInjection => InjectionModel != null;

        /// <summary>
        /// Gets a value indicating whether this is a baseline report point.
        /// </summary>
        public bool IsBaseline { get; private set; }

        /// <summary>
        /// Gets or sets the reference report point for this report point.
        /// </summary>
        /// <value>The reference report point.</value>
        public ReportPointDataModel ReferenceReportPoint { get; set; }

        /// <summary>
        /// Gets or sets the absolute response for this report point.
        /// </summary>
        /// <value>The absolute response.</value>
        public double? AbsoluteResponse { get; set; }

        /// <summary>
        /// Gets or sets the linear regression standard deviation.
        /// </summary>
        public double? LinearRegressionStandardDeviation { get; set; }

        /// <summary>
        /// Gets or sets the slope value.
        /// </summary>
        public double? Slope { get; set; }

        /// <summary>
        /// Gets or sets the standard deviation for this report point.
        /// </summary>
        /// <value>The standard deviation.</value>
        public double? StandardDeviation { get; set; }

        /// <summary>
        /// Gets or sets the relative response for this report point.
        /// </summary>
        /// <value>The relative response.</value>
        public double? RelativeResponse { get; set; }

        /// <summary>
        /// The reference report point name.
        /// </summary>
        public string RelativeReportPointName { get; set; }

        /// <summary>
        /// An empty name counts as no relative point, the same as null.
        /// </summary>
        public bool HasRelativeReportPoint => !string.IsNullOrEmpty(RelativeReportPointName);
    }
}
