namespace Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization
{
    /// <summary>
    /// Inject command inject sample or Ligand.
    /// </summary>
    public sealed class InjectCommandTemplate : BaseInjectCommandTemplate
    {
        /// <summary>
        /// Constructor for <see cref="InjectCommandTemplate"/>.
        /// </summary>
        /// <param name="name">Name of the command.</param>
        /// <param name="runOrder">Run order of the command; can be positive, negative or zero.</param>
        /// <param name="solution">Solution to be used for the command.</param>
        /// <param name="comment">Comment for the command.</param>
        /// <param name="contactTime">Contact time for the command.</param>
        /// <param name="flowRate">Flow rate for the command.</param>
        /// <param name="baselineReportPoint">Indicates whether baseline report point has to be set.</param>
        /// <param name="isMix">Indicates whether the injection has to be done in Mix.</param>
        /// <param name="mixPercent">The proportion in mix.</param>
        /// <param name="mixSolution">The solution to be mixed with the solution parameter.</param>
        /// <param name="supportsAlternativePath">Indicates whether ligand dilution fluidic path has to be enabled for the command.</param>
        public InjectCommandTemplate(string name, int runOrder, string solution, string comment, int contactTime, int flowRate, bool baselineReportPoint, bool isMix, int mixPercent, string mixSolution, bool supportsAlternativePath)
            : base(name, runOrder, solution, comment, contactTime, flowRate, baselineReportPoint, isMix, mixPercent, mixSolution, supportsAlternativePath)
        {
        }
    }

    /// <summary>
    /// Command for Ligand injection.
    /// </summary>
    public sealed class LigandInjectCommandTemplate : BaseInjectCommandTemplate
    {
        #region Constructors

        /// <summary>
        /// Constructor for <see cref="LigandInjectCommandTemplate"/>.
        /// </summary>
        /// <param name="name">Name of the command.</param>
        /// <param name="runOrder">Run order of the command; can be positive, negative or zero.</param>
        /// <param name="solution">Solution to be used for the command.</param>
        /// <param name="comment">Comment for the command.</param>
        /// <param name="contactTime">Contact time for the command.</param>
        /// <param name="flowRate">Flow rate for the command.</param>
        /// <param name="baselineReportPoint">Indicates whether baseline report point has to be set.</param>
        /// <param name="isMix">Indicates whether the injection has to be done in Mix.</param>
        /// <param name="mixPercent">The proportion in mix.</param>
        /// <param name="mixSolution">The solution to be mixed with the solution parameter.</param>
        /// <param name="supportsAlternativePath">Indicates whether ligand dilution fluidic path has to be enabled for the command.</param>
        public LigandInjectCommandTemplate(string name, int runOrder, string solution, string comment, int contactTime, int flowRate, bool baselineReportPoint, bool isMix, int mixPercent, string mixSolution, bool supportsAlternativePath)
            : base(name, runOrder, solution, comment, contactTime, flowRate, baselineReportPoint, isMix, mixPercent, mixSolution, supportsAlternativePath)
        {
        }

        #endregion
    }

    /// <summary>
    /// Ligand aimed for command for Ligand injection.
    /// </summary>
    public sealed class LigandAimForCommandTemplate : BaseInjectCommandTemplate
    {
        #region Constructors

        /// <summary>
        /// Constructor for <see cref="LigandAimForCommandTemplate"/>.
        /// </summary>
        /// <param name="name">Name of the command.</param>
        /// <param name="runOrder">Run order of the command; can be positive, negative or zero.</param>
        /// <param name="solution">Solution to be used for the command.</param>
        /// <param name="comment">Comment for the command.</param>
        /// <param name="contactTime">Contact time for the command.</param>
        /// <param name="flowRate">Flow rate for the command.</param>
        /// <param name="isMix">Indicates whether the injection has to be done in Mix.</param>
        /// <param name="mixPercent">The proportion in mix.</param>
        /// <param name="mixSolution">The solution to be mixed with the solution parameter.</param>
        /// <param name="supportsAlternativePath">Indicates whether ligand dilution fluidic path has to be enabled for the command.</param>
        /// <param name="targetLevel">Targeted immobilization level for the command.</param> 
        public LigandAimForCommandTemplate(string name, int runOrder, string solution, string comment,
                                           int contactTime, int flowRate, bool isMix, int mixPercent, string mixSolution,
                                           bool supportsAlternativePath, int targetLevel)
            : base(name, runOrder, solution, comment, contactTime, flowRate, false, isMix, mixPercent, mixSolution, supportsAlternativePath)
        {
            // Baseline report point is always false for this template, because the base call
            // passes false rather than taking a parameter. The target level is stored as given,
            // with no range check, so zero or negative values pass through unchanged.
            TargetLevel = targetLevel;
        }

        #endregion

        /// <summary>
        /// Immobilization level to aim for injecting ligands
        /// </summary>
        public int TargetLevel { get; }
    }

    /// <summary>
    /// InjectCommand command inject sample or Ligand.
    /// </summary>
    public sealed class LigandTestInjectCommandTemplate : BaseInjectCommandTemplate
    {
        #region Constructors

        /// <summary>
        /// Constructor for <see cref="LigandTestInjectCommandTemplate"/>.
        /// </summary>
        /// <param name="name">Name of the command.</param>
        /// <param name="runOrder">Run order of the command; can be positive, negative or zero.</param>
        /// <param name="solution">Solution to be used for the command.</param>
        /// <param name="comment">Comment for the command.</param>
        /// <param name="contactTime">Contact time for the command.</param>
        /// <param name="flowRate">Flow rate for the command.</param>
        /// <param name="baselineReportPoint">Indicates whether baseline report point has to be set.</param>
        /// <param name="isMix">Indicates whether the injection has to be done in Mix.</param>
        /// <param name="mixPercent">The proportion in mix.</param>
        /// <param name="mixSolution">The solution to be mixed with the solution parameter.</param>
        /// <param name="supportsAlternativePath">Indicates whether ligand dilution fluidic path has to be enabled for the command.</param>
        /// <param name="useSurfaceWash">Indicates whether the command requires surface wash after the injection.</param>
        /// <param name="childSolution">Solution to be used for the command.</param>
        /// <param name="childContactTime">Contact time for the command.</param>        
        /// <param name="childBaseLineReportPoint">Indicates whether baseline report point has to be set.</param>
        /// <param name="childName">Name of the surface wash command.</param>
        /// <param name="childFlowRate">Flow rate for the command.</param>
        public LigandTestInjectCommandTemplate(string name, int runOrder, string solution, string comment, int contactTime, int flowRate, bool baselineReportPoint, bool isMix, int mixPercent, string mixSolution, bool supportsAlternativePath, bool useSurfaceWash, string childSolution, int childContactTime, int childFlowRate, bool childBaseLineReportPoint, string childName)
            : base(name, runOrder, solution, comment, contactTime, flowRate, baselineReportPoint, isMix, mixPercent, mixSolution, supportsAlternativePath)
        {
            // This is only a flag. Whoever runs the test injection must check it before running
            // ChildTemplate, because the child is present whether or not the wash is wanted.
            UseSurfaceWash = useSurfaceWash;
            // The child template is built even when useSurfaceWash is false, so it always exists
            // and carries the child settings either way. It always gets run order 0, an empty
            // comment, no mix and no alternative path, whatever the parent uses. Its contact time
            // and flow rate are both int and passed by position, so swapping them still compiles
            // and goes unnoticed.
            ChildTemplate = new LigandTestInjectSurfaceWashCommandTemplate(childSolution, childContactTime, childFlowRate, childBaseLineReportPoint, childName);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Indicates whether surface wash option is enabled for the command template.
        /// </summary>
        public bool UseSurfaceWash { get; }

        /// <summary>
        /// Set once in the constructor and never null afterwards. It is independent of the parent's
        /// mix and path settings, so changing those on a test injection does not affect the wash.
        /// </summary>
        public LigandTestInjectSurfaceWashCommandTemplate ChildTemplate { get; }
        #endregion
    }

    /// <summary>
    /// LigandTestInjectSurfaceWashCommand.
    /// </summary>
    public sealed class LigandTestInjectSurfaceWashCommandTemplate : BaseInjectCommandTemplate
    {
        #region Constructors

        /// <summary>
        /// Constructor for <see cref="LigandTestInjectSurfaceWashCommandTemplate"/>.
        /// </summary>
        /// <param name="childName">Name of the command.</param>
        /// <param name="solution">Solution to be used for the command.</param>
        /// <param name="contactTime">Contact time for the command.</param>
        /// <param name="flowRate">Flow rate for the command.</param>
        /// <param name="baselineReportPoint">Indicates whether baseline report point has to be set.</param>
        public LigandTestInjectSurfaceWashCommandTemplate(string solution, int contactTime, int flowRate, bool baselineReportPoint, string childName)
            : base(childName, 0, solution, "", contactTime, flowRate, baselineReportPoint, false, 0, "", false)
        {
        }
        #endregion
    }

    /// <summary>
    /// Wash command.
    /// </summary>
    public sealed class WashCommandTemplate : BaseCommandTemplate
    {
        /// <summary>
        /// Constructor for Wash command.
        /// </summary>
        /// <param name="name">Name of the command.</param>
        /// <param name="runOrder">Run order of the command; can be positive, negative or zero.</param>
        /// <param name="solution">Solution to be used for the command.</param>
        /// <param name="comment">Comment for the command.</param>
        public WashCommandTemplate(string name, int runOrder, string solution, string comment)
            : base(name, runOrder, solution, comment)
        {
        }
    }
}
