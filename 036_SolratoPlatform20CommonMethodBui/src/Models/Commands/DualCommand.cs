/*
 * Models a two-part dual command: this object keeps the B-side settings in its own overridden
 * properties, and the DualPartACommand it creates as its first child keeps the A-side settings.
 * Properties ending in A forward to that child and those ending in B to this command's own
 * overrides, while the flow rate setters write to both parts. Custom variables added or removed
 * here go to both parts' lists as the same instances, and Clone rebuilds the child and those lists
 * so a copy shares neither with the original. Limits and volumes come from the
 * DualCommandConfiguration of the instrument configuration.
 */
using System;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Resources.Attributes;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
	public sealed class DualCommand : BaseCommand
    {
        /// <summary>
        /// Both parts get the same name and nameIdentifier. The child must be added first, because
        /// the setters below, such as IsSolutionAVariable and FlowRate, reach it through
        /// ChildCommands[0] and would fail on an empty list.
        /// </summary>
        public DualCommand(string name, int nameIdentifier) : base(CommandType.Dual, name, nameIdentifier)
		{
            ChildCommands.Add(new DualPartACommand(name, nameIdentifier));
            IsSolutionAVariable = true;
			IsSolutionBVariable = true;
			FlowCellSelection = FlowCellSelectionType.Both;
			DissociationTime = 30;
			ContactTime = 60;
			IsDissociationTimeVariable = false;
			IsFlowRateVariable = false;
			FlowRate = 30;
		}

        /// <summary>
        /// The B part shows its name with a "(B)" marker, e.g. Name "Sample" and Comment "wash"
        /// give "Sample (B) - wash". A null or empty Comment gives "Sample (B)".
        /// </summary>
        public override string PartNameWithComment
        {
            get
            {
                if (!string.IsNullOrEmpty(Comment))
                {
                    return Name + " (B) - " + Comment;
                }

                return Name + " (B)";
            }
        }

        /// <summary>
        /// The "B" suffix tells this part's group key apart from the child's, which adds "A" to the
        /// same base key.
        /// </summary>
        public override string NameAndIdForGroup()
        {
            return base.NameAndIdForGroup() + "B";
        }
        /// <summary>
        /// This relies on index 0 holding a DualPartACommand. If anything else were there, "as"
        /// would give null and every A-forwarding property would throw.
        /// </summary>
        public DualPartACommand DualPartACommand
        {
            get { return ChildCommands[0] as DualPartACommand; }
        }

		/// <summary>
		/// Each A/B pair maps to one storage place: A reads and writes the child's override, and B
		/// reads and writes this command's own override. The same pattern repeats for
		/// concentration, molecular weight, contact time and predip position below.
		/// </summary>
		public bool IsSolutionAVariable { get { return DualPartACommand.IsSolutionVariable; } set { DualPartACommand.IsSolutionVariable = value; } }
		public bool IsSolutionBVariable { get { return IsSolutionVariable; } set { IsSolutionVariable = value; } }
	    public override bool IsSolutionVariable { get; set; }

		public string SolutionNameA { get { return DualPartACommand.SolutionName; } set { DualPartACommand.SolutionName = value; } }
		public string SolutionNameB { get { return SolutionName; } set { SolutionName = value; } }
        public override string SolutionName { get; set; }

	    private bool _isFlowRateVariable;
	    /// <summary>
	    /// The setter pushes the value into the child before storing it locally, so the parts stay
	    /// in step. The getter reads only the local field, so a value written straight onto the
	    /// child is not seen here.
	    /// </summary>
	    public override bool IsFlowRateVariable
        {
            get { return _isFlowRateVariable; }
            set
            {
                DualPartACommand.IsFlowRateVariable = value;
                _isFlowRateVariable = value;
            }
        }

	    private int _flowRate;
		/// <summary>
		/// Like IsFlowRateVariable, the flow rate is kept in both parts. Setting 30 here, as the
		/// constructor does, gives the child 30 as well.
		/// </summary>
		public override int FlowRate
        {
            get { return _flowRate; }
            set
            {
                DualPartACommand.FlowRate = value;
                _flowRate = value;
            }
        }


        /// <summary>
        /// Without a loaded configuration, the range falls back to 0 up to double.MaxValue.
        /// </summary>
        public override ValidationDouble FlowRateValidationLimits()
        {
            double min = 0;
            double max = double.MaxValue;

            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.DualCommandConfiguration.FlowRate.MinReal;
                max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.DualCommandConfiguration.FlowRate.MaxReal;
            }

            return new ValidationDouble(min, max);
        }


        /// <summary>
        /// The range depends on the data collection rate. With no callback or a rate of 1, the
        /// DissociationTime range is used, and a rate of 10 uses DissociationTime10And40Hz. Any
        /// other rate keeps the 0 to double.MaxValue fallback even when a configuration is loaded.
        /// </summary>
        public override ValidationDouble DissociationTimeValidationLimits()
        {
            double min = 0;
            double max = double.MaxValue;

            if (InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration != null)
            {
                // The null test comes first, so the short-circuit stops the rate from being read
                // when there is no callback.
                if (InstrumentCommandConfigurationWrapper.DataCollectionRateCallback == null ||
                    InstrumentCommandConfigurationWrapper.DataCollectionRateCallback.DataCollectionRate == 1)
                {
                    min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.DualCommandConfiguration.DissociationTime.MinAsInt;
                    max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.DualCommandConfiguration.DissociationTime.MaxAsInt;
                }
                else if (InstrumentCommandConfigurationWrapper.DataCollectionRateCallback.DataCollectionRate == 10)
                {
                    min = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.DualCommandConfiguration.DissociationTime10And40Hz.MinAsInt;
                    max = InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration.DualCommandConfiguration.DissociationTime10And40Hz.MaxAsInt;
                }
            }

            return new ValidationDouble(min, max);
        }

        public bool IsConcentrationAVariable { get { return DualPartACommand.IsConcentrationVariable; } set { DualPartACommand.IsConcentrationVariable = value; } }

		public bool IsConcentrationBVariable { get { return IsConcentrationVariable; } set { IsConcentrationVariable = value; } }

        public override bool IsConcentrationVariable { get; set; }

		public double? ConcentrationA { get { return DualPartACommand.Concentration; } set { DualPartACommand.Concentration = value; } }

		public double? ConcentrationB { get { return Concentration; } set { Concentration = value; } }
        public override double? Concentration { get; set; }

		public bool IsMolecularWeightAVariable { get { return DualPartACommand.IsMolecularWeightVariable; } set { DualPartACommand.IsMolecularWeightVariable = value; } }

		public bool IsMolecularWeightBVariable { get { return IsMolecularWeightVariable; } set { IsMolecularWeightVariable = value; } }

		public override bool IsMolecularWeightVariable { get; set; }
		
		public double? MolecularWeightA { get { return DualPartACommand.MolecularWeight; } set { DualPartACommand.MolecularWeight = value; } }

		public double? MolecularWeightB { get { return MolecularWeight; } set { MolecularWeight = value; } }

        public override double? MolecularWeight { get; set; }
		
        public bool IsContactTimeAVariable { get { return DualPartACommand.IsContactTimeVariable; } set { DualPartACommand.IsContactTimeVariable = value; } }
        public bool IsContactTimeBVariable { get { return IsContactTimeVariable; } set { IsContactTimeVariable = value; } }
        public override bool IsContactTimeVariable { get; set; }

        public int ContactTimeA { get { return DualPartACommand.ContactTime; } set { DualPartACommand.ContactTime = value; } }
		public int ContactTimeB { get { return ContactTime; } set { ContactTime = value; } }
        public override int ContactTime { get; set; }

	    /// <summary>
	    /// Only part A gets its own comment property; the B comment is the inherited Comment that
	    /// PartNameWithComment reads.
	    /// </summary>
	    public string CommentForPartA { get { return DualPartACommand.Comment; } set { DualPartACommand.Comment = value; } } 


        public bool UsePredipPositionA { get { return DualPartACommand.UsePredipPosition; } set { DualPartACommand.UsePredipPosition = value; } }
        public bool UsePredipPositionB { get { return UsePredipPosition; } set { UsePredipPosition = value; } }
        public override bool UsePredipPosition { get; set; }


		/// <summary>
		/// Returning true makes Clone rebuild the shared custom-variable lists.
		/// </summary>
		public override bool CanHaveCustomVariables()
		{
			return true;
		}

        /// <summary>
        /// The analyte volume range is read without the null check the limit methods use, so a
        /// configuration must be loaded before this is called.
        /// </summary>
        public override double FetchAllowedMinInjectionVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                .DualCommandConfiguration.AnalyteVolume.
                CurrentMinConfigurationValue;
        }

        public override double FetchAllowedMaxInjectionVolume()
        {
            return InstrumentCommandConfigurationWrapper.InstrumentCommandConfiguration
                .DualCommandConfiguration.AnalyteVolume.
                CurrentMaxConfigurationValue;
        }

        /// <summary>
        /// The variable is removed from both lists to keep them matching; both hold the same
        /// instance, as AddCustomVariable makes sure.
        /// </summary>
        public override void RemoveCustomVariable(CustomVariable model)
        {
            CustomVariables.Remove(model);
            DualPartACommand.CustomVariables.Remove(model);
        }

        /// <summary>
        /// The instance returned by the base call goes into the child's list too, so a change to
        /// its Value is seen by both parts.
        /// </summary>
        public override CustomVariable AddCustomVariable(string name, VariableValueType type)
        {
            var variable = base.AddCustomVariable(name, type);
            DualPartACommand.CustomVariables.Add(variable);
            return variable;
        }

		/// <summary>
		/// MemberwiseClone copies references, so the copy would otherwise share ChildCommands and
		/// the custom-variable lists with the original. Those are replaced here, and the private
		/// flow-rate fields are copied by value.
		/// </summary>
		public override BaseCommand Clone()
		{
			var newObject = (DualCommand)MemberwiseClone();
            newObject.ChildCommands = new System.Collections.Generic.List<BaseCommand>();
			newObject.ChildCommands.Add(DualPartACommand.Clone());
			// A fresh UniqueId keeps the copy distinct from its source.
			newObject.UniqueId = Guid.NewGuid();
			if (CanHaveCustomVariables())
			{
				// Fresh lists must be set before the loop, or the Add calls would land in the
				// original's lists. Each cloned variable is added to both parts, so the copy keeps
				// one shared instance per variable.
				newObject.SetCustomVariables(new System.Collections.Generic.List<CustomVariable>());
				newObject.ChildCommands[0].SetCustomVariables(new System.Collections.Generic.List<CustomVariable>());
				foreach (var variable in CustomVariables)
				{
					var variableClone = variable.Clone();
					newObject.CustomVariables.Add(variableClone);
					newObject.ChildCommands[0].CustomVariables.Add(variableClone);
				}
			}
			return newObject;
		}
        /// <summary>
        /// Passing "this" as a DualCommand lets overload resolution pick the calculator's
        /// dual-command method.
        /// </summary>
        protected override double GetRowVolume(Visitor.IInjectVolumeCalculator volumeCalculator, CommandVolumeCalculationParameters parameters)
        {
            return volumeCalculator.GetVolume(this, parameters);
        }

        public override double S1Volume(CommandVolumeCalculationParameters parameters, IInjectVolumeCalculator volumeCalculator)
        {
            return volumeCalculator.GetS1Volume(this, parameters);
        }
	}
}
