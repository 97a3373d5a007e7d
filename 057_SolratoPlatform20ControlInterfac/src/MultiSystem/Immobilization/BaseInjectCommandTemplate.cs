namespace Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization
{
    /// <summary>
    /// An inject command template.
    /// </summary>
    public abstract class BaseInjectCommandTemplate : BaseCommandTemplate
    {
        /// <summary>
        /// Gets the contact time.
        /// </summary>
        /// <value>The contact time in milliseconds</value>
        public int ContactTime { get; }

        /// <summary>
        /// Gets the flow rate.
        /// </summary>
        /// <value>The flow rate in microliters per second.</value>
        public int FlowRate { get; }

        /// <summary>
        /// Indicates whether to add a report point on the baseline.
        /// </summary>
        public virtual bool BaselineReportPoint { get; }

        /// <summary>
        /// Indicates whether to use the alternative flow path.
        /// </summary>
        public bool SupportsAlternativePath { get; }

        /// <summary>
        /// Indicates whether this command applies a mix of two buffers.
        /// </summary>
        public bool IsMix { get; }

        /// <summary>
        /// Gets the mix percentage.
        /// </summary>
        /// <value>The mix of the buffers as a percent value.</value>
        public int MixPercent { get; }

        /// <summary>
        /// Gets the solution to mix with.
        /// </summary>
        /// <value>The mix solution.</value>
        public string MixSolution { get; }

        /// <summary>The constructor</summary>
        /// <param name="name">Command name.</param>
        /// <param name="runOrder">The order that the command will run.</param>
        /// <param name="solution">The solution.</param>
        /// <param name="comment">The comment.</param>
        /// <param name="contactTime">The contact time.</param>
        /// <param name="flowRate">The flow rate.</param>
        /// <param name="baselineReportPoint">Indicates whether to add a report point on the baseline.</param>
        /// <param name="isMix">Indicates whether this command applies a mix of two buffers.</param>
        /// <param name="mixPercent">The mix percentage.</param>
        /// <param name="mixSolution">The solution to mix with.</param>
        /// <param name="supportsAlternativePath">Indicates whether to use the alternative flow path.</param>
        protected BaseInjectCommandTemplate(string name, int runOrder, string solution, string comment,
                                            int contactTime, int flowRate, bool baselineReportPoint,
                                            bool isMix, int mixPercent, string mixSolution, bool supportsAlternativePath)
        : base(name, runOrder, solution, comment)
        {
            // No values are validated. Contact time is in milliseconds and flow rate in
            // microliters per second, so 30 s is 30000. The mix percent and mix solution are
            // stored even when IsMix is false. BaselineReportPoint is virtual, so a subclass can
            // return something other than the value stored here.
            this.ContactTime = contactTime;
            this.FlowRate = flowRate;
            this.BaselineReportPoint = baselineReportPoint;
            this.IsMix = isMix;
            this.MixPercent = mixPercent;
            this.MixSolution = mixSolution;
            this.SupportsAlternativePath = supportsAlternativePath;
        }
    }
}
