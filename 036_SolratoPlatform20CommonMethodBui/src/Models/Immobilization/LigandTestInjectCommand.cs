using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization
{
    public sealed class LigandTestInjectCommand : BaseImmobilizationCommand
    {
        public LigandTestInjectCommand() { }

        /// <summary>
        /// Always creates one surface wash child at index 0; the surface wash accessor and the
        /// UseSurfaceWash setter depend on that position.
        /// </summary>
        public LigandTestInjectCommand(string name, int nameIdentifier)
            : base(CommandType.ImmobilizationLigandTestInjection, name, nameIdentifier)
        {
            // Create the add surface wash command
            var injectSurfaceWash = new LigandTestInjectSurfaceWashCommand(name, nameIdentifier)
            {
                IsSolutionVariable = false,
                SolutionName = "Test",
                ContactTime = 60,
                FlowRate = 30
            };

            // add the new inject command to the child commands
            ChildCommands.Add(injectSurfaceWash);
            // Assigned after the child is added, because the setter writes the value through to
            // the child.
            UseSurfaceWash = true;
        }

        private LigandTestInjectSurfaceWashCommand LigandTestInjectSurfaceWashCommand =>
            ChildCommands[0] as LigandTestInjectSurfaceWashCommand;

        #region Properties (public)

        /// <summary>
        /// Gets or sets flag indicating whether to use the Surface Wash command for the Test Inject command
        /// </summary>
        public bool UseSurfaceWash
        {
            get => _useSurfaceWash;

            set
            {
                _useSurfaceWash = value;
                // Keeps the child's flag equal to this one; the setter throws if no surface wash
                // child is at index 0.
                LigandTestInjectSurfaceWashCommand.UseSurfaceWash = value;
            }
        }

        public override bool IsMix { get; set; }

        public override bool IsSolutionVariable { get; set; }

        public override bool IsMolecularWeightVariable { get; set; }

        #endregion Properties (public)

        #region Fields

        private bool _useSurfaceWash;

        #endregion Fields
    }
}
