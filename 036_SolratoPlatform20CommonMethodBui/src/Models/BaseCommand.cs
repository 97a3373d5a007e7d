using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.DisplayStrings;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Resources.Attributes;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
	/// <summary>
	/// The base class for commands in a method.
	/// </summary>
	[DataContract(Name = "BaseCommand")]
	public abstract class BaseCommand : IDisposable
	{
		#region --Constants--

        /// <summary>
		/// Contains the constant post value for predip solution
		/// </summary>
		public const string PredipSolutionConstantPostValue = " (Predip)";

		/// <summary>
		/// Contains the constant post value for mix predip solution
		/// </summary>
		public const string PredipMixSolutionConstantPostValue = " (Predip mix solution)";

        /// <summary>
        /// Contains the maximum storable text length for method builder.
        /// </summary>
        public const int MaxTextLength = 35;
        #endregion

		#region --Members--

		private CommandType _commandType;
		private int _nameIdentifier;
        private bool _disposed;
	    private string _name;

	    #endregion
        #region --Volume Methods--

        /// <summary>
        /// Fetches the allowed min inject volume. Commands without a configured injection range
        /// keep these defaults and accept any volume.
        /// </summary>
        /// <returns></returns>
        public virtual double FetchAllowedMinInjectionVolume() => 0;

        /// <summary>
        /// Fetches the allowed max inject volume.
        /// </summary>
        /// <returns></returns>
        public virtual double FetchAllowedMaxInjectionVolume() => int.MaxValue;

        /// <summary>
        /// Gets the sum of the commands volumes.
        /// </summary>
        /// <param name="volumeCalculator">The volume calculator.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        protected virtual double GetRowVolume(IInjectVolumeCalculator volumeCalculator, CommandVolumeCalculationParameters parameters) => volumeCalculator.GetVolume(this, parameters);

        /// <summary>
        /// Gets the volume for creating s1 volume.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="volumeCalculator">The volume calculator.</param>
        /// <returns></returns>
        public virtual double S1Volume(CommandVolumeCalculationParameters parameters, IInjectVolumeCalculator volumeCalculator) => volumeCalculator.GetS1Volume(this, parameters);

        #endregion
        #region --Static Methods--

        /// <summary>
        /// Returns list of the predefined variable names.
        /// </summary>
        /// <returns></returns>
        public static List<string> PredefinedVariablesNames()
	    {
            // Builds a new list on every call, starting with PredefinedVariableNames.Names and
            // followed by the fixed names below. Callers may modify the result without affecting
            // later calls.
            return new List<string>(PredefinedVariableNames.Names)
	        {
                "Position",
                "Solution",
                "MixSolution",
                "MixFraction",
                "Conc",
                "MW",
                "Dilution",
                "ControlType"
	        };
	    }

		#endregion
		#region --Constructor--

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseCommand"/> class.
		/// </summary>
		/// <param name="commandType">Type of the command.</param>
		/// <param name="name">The name of the command.</param>
		/// <param name="nameIdentifier">The unique name identifier.</param>
		protected BaseCommand(CommandType commandType, string name, int nameIdentifier)
		{
			// CommandType is set before NameIdentifier, so UpdateId first runs with NameIdentifier
			// 0. The NameIdentifier setter below then recomputes Id with the real value.
			CommandType = commandType;
			// ChildCommands is still null at this point. The Name setter's null check is what
			// allows this order.
			Name = name;
			// NameIdentifier iterates ChildCommands through a null-safe fallback, because the list
			// is only created two lines later.
			NameIdentifier = nameIdentifier;
            CustomVariables = new List<CustomVariable>();
            MixSolution = string.Empty;
            UniqueId = Guid.NewGuid();
            // A command built with this constructor starts with no children. The Name and
            // NameIdentifier setters only push values down to children that are added later and
            // then set again.
            ChildCommands = new List<BaseCommand>();
		}

	    /// <summary>
		/// Initializes a new instance of the <see cref="BaseCommand"/> class.
		/// </summary>
		protected BaseCommand()
	    {
	    }

		#endregion
		#region --Properties--

        /// <summary>
        /// Gets or sets the instrument command configuration wrapper.
        /// </summary>
        /// <value>The instrument command configuration wrapper.</value>
        [CompareIgnoreMergeAssayStep]
        [CompareIgnore]
		public InstrumentCommandConfigurationWrapper InstrumentCommandConfigurationWrapper { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
        [CompareIgnoreMergeAssayStep]
        public virtual string Id { get; protected set; }

		/// <summary>
		/// Gets or sets the unique identifier.
		/// </summary>
		/// <value>The unique identifier.</value>
        [CompareIgnoreMergeAssayStep]
        [CompareIgnore]
        public Guid UniqueId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a running buffer wash should be run after using this command.
        /// </summary>
        public bool UseRunningBuffer { get; set; }

        /// <summary>
		/// Gets or sets the name of the command.
		/// </summary>
		/// <value>The name.</value>
        public string Name
        {
            get => _name;
            set
            {
                // Setting the name cascades to every child recursively, so a parent and its
                // children always share one Name after assignment.
                _name = value; 
                // Null during construction and after the parameterless constructor, in which case
                // only this command's own name changes.
                if (ChildCommands == null)
                    return;
                foreach (var c in ChildCommands)
                {
                    c.Name = value;
                }
            }
        }

		/// <summary>
		/// Gets the name with comment.
		/// </summary>
		/// <value>The name with comment.</value>
        public virtual string NameWithComment
        {
            get
            {
                if (!string.IsNullOrEmpty(Comment))
                {
                    // For example, Name "Capture" with Comment "low" gives "Capture - low". A null
                    // or empty comment gives only the name.
                    return Name + " - " + Comment;
                }
                else
                {
                    return Name;
                }
            }
        }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>The comment.</value>
        public string Comment { get; set; }

        /// <summary>
        /// Gets the part name with comment.
        /// </summary>
        /// <value>The part name with comment.</value>
        public virtual string PartNameWithComment
        {
            get
            {
                if (!string.IsNullOrEmpty(Comment))
                {
                    return Name + " - " + Comment;
                }
                else
                {
                    return Name;
                }
            }
        }

        /// <summary>
        /// Gets or sets the method version this command was introduced in.
        /// </summary>
        /// <value>The version.</value>
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the child commands.
        /// </summary>
        /// <value>The child commands.</value>
        public List<BaseCommand> ChildCommands { get; protected set; }

		/// <summary>
		/// Gets or sets the type of the command.
		/// </summary>
		/// <value>The type of the command.</value>
		public CommandType CommandType
        {
            get => _commandType;
            set
            {
                _commandType = value;
                UpdateId();
            }
		}

		#endregion
		#region --Methods--

		/// <summary>
		/// Names the and id for group.
		/// </summary>
		/// <returns>A string with the identifier</returns>
		public virtual string NameAndIdForGroup()
		{
			// Concatenated with no separator. For example, Name "Capture" with identifier 12 gives
			// "Capture12".
			return Name + NameIdentifier;
		}

		/// <summary>
		/// Gets or sets the unique name identifier.
		/// </summary>
		/// <value>The unique name identifier.</value>
		[CompareIgnoreMergeAssayStep]
        public int NameIdentifier
        {
            get => _nameIdentifier;
            set
            {
                _nameIdentifier = value;
			    	
                // Cascades the identifier to all children recursively, and each child recomputes
                // its own Id.
                foreach (var g in ChildCommands ?? Enumerable.Empty<BaseCommand>())
			    {
			        g.NameIdentifier = value;
			    }
			    		
                // Keeps Id in the form "<CommandType>_<NameIdentifier>". For example, a Wash
                // command with identifier 3 gets "Wash_3".
                UpdateId();
            }
		}

	    /// <summary>
	    /// Updates the identifier.
	    /// </summary>
	    protected virtual void UpdateId()
		{
			// The enum is rendered through its ToString name, so renaming a CommandType member
			// changes every Id built from it.
			Id = CommandType + "_" + NameIdentifier;
		}

		/// <summary>
		/// Gets or sets the flow cell selection.
		/// </summary>
		/// <value>The flow cell selection.</value>
		public FlowCellSelectionType FlowCellSelection { get; set; }

        /// <summary>
        /// Gets the custom variables.
        /// </summary>
        /// <value>The custom variables.</value>
        public List<CustomVariable> CustomVariables { get; private set; }

	    /// <summary>
	    /// Gets or sets the positioning group.
	    /// </summary>
	    /// <value>The positioning group.</value>
	    [CompareIgnoreMergeAssayStep]
	    public PositioningGroup PositioningGroup { get; set; }

		/// <summary>
		/// Gets or sets the mix solution.
		/// </summary>
		/// <value>The mix solution.</value>
		public string MixSolution { get; set; }

        /// <summary>
        /// Gets the validation limits on the mix solution name.
        /// </summary>
        /// <returns></returns>
        public virtual ValidationString MixSolutionNameValidationLimits()
        {
            return SolutionNameValidationLimits();
        }

		/// <summary>
		/// Gets a value indicating whether this instance is mix.
		/// </summary>
		/// <value><c>true</c> if this instance is mix; otherwise, <c>false</c>.</value>
		public virtual bool IsMix { get => false; set { } }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is mix solution variable.
		/// </summary>
		/// <value><c>true</c> if this instance is mix solution variable; otherwise, <c>false</c>.</value>
		public virtual bool IsMixSolutionVariable { get => false; set { } }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is mix fraction variable.
		/// </summary>
		/// <value><c>true</c> if this instance is mix fraction variable; otherwise, <c>false</c>.</value>
		public virtual bool IsMixFractionVariable { get => false; set { } }

		/// <summary>
		/// Gets or sets the mix solution group.
		/// </summary>
		/// <value>The mix solution group.</value>
		[CompareIgnoreMergeAssayStep]
		public PositioningGroup MixSolutionGroup { get; set; }

		/// <summary>
		/// Gets or sets the mix well group.
		/// </summary>
		/// <value>The mix well group.</value>
		[CompareIgnoreMergeAssayStep]
		public PositioningGroup MixWellGroup { get; set; }

		/// <summary>
		/// Gets or sets the predip group.
		/// </summary>
		/// <value>The predip group.</value>
		[CompareIgnoreMergeAssayStep]
		public PositioningGroup PredipGroup { get; set; }

		/// <summary>
		/// Gets or sets the predip mix solution group.
		/// </summary>
		/// <value>The predip mix solution group.</value>
		[CompareIgnoreMergeAssayStep]
		public PositioningGroup PredipMixSolutionGroup { get; set; }

		/// <summary>
		/// Gets a value indicating whether this instance is solution variable.
		/// </summary>
		/// <value><c>true</c> if this instance is solution variable; otherwise, <c>false</c>.</value>
		public virtual bool IsSolutionVariable { get => false; set { } }

		/// <summary>
		/// Gets a value indicating whether this instance is solution flanking variable.
		/// </summary>
		/// <value><c>true</c> if this instance is solution flanking variable; otherwise, <c>false</c>.</value>
		public virtual bool IsSolutionFlankingVariable { get => false; set { } }

		/// <summary>
		/// Gets or sets the name of the solution.
		/// </summary>
		/// <value>The name of the solution.</value>
		public virtual string SolutionName { get => ""; set { } }

		/// <summary>
		/// Get the solution name for a given position row.
		/// </summary>
		/// <value>The name of the solution.</value>
		public virtual string GetSolutionName(ICommandPositionRow commandPositionRow) { return SolutionName; }

		/// <summary>
		/// Gets or sets the name of the solution flanking.
		/// </summary>
		/// <value>The name of the solution flanking.</value>
		public virtual string SolutionNameFlanking { get => ""; set { } }

		/// <summary>
		/// Gets the custom variables are valid.
		/// </summary>
		/// <returns><c>True</c> if the custom variables are valid, otherwise <c>false</c>.</returns>
		public bool CustomVariablesAreValid()
		{
			// Each existing name is checked with allowOneMatchingInstance set to true, so a
			// variable's own entry does not make it a duplicate of itself.
			return CustomVariables.All(customVariable => ValidateCustomVariable(customVariable.Name, true).IsValid);
		}

        /// <summary>
        /// Validates the name of the custom variable.
        /// </summary>
        /// <param name="newName">The new name to validate.</param>
        /// <param name="allowOneMatchingInstance">Whether a validation should consider only a match beyond the first match as invalid.</param>
        public CustomVariableValidationResult ValidateCustomVariable(string newName, bool allowOneMatchingInstance)
        {
            // The name is checked against the length limits, uniqueness and the predefined names,
            // and all three outcomes are combined into one result. No check short-circuits the
            // others.
            var                      stringValidatioonResult = CustomVariableNameValidationLimits().Validate(newName);
            var customVariableNameIsNotUniqueToValidateAgainst = CustomVariableNameIsNotUnique(newName, allowOneMatchingInstance);
            var       variableNameMatchesPredefinedVariableName = CustomVariableNameMatchesPredefinedVariableName(newName);
            var                       customVariableValidationResult = new CustomVariableValidationResult(stringValidatioonResult, customVariableNameIsNotUniqueToValidateAgainst, variableNameMatchesPredefinedVariableName);
            return customVariableValidationResult;
        }

        /// <summary>
        /// Gets the validation limits on the solution name.
        /// </summary>
        /// <returns></returns>
        public virtual ValidationString SolutionNameValidationLimits()
        {
            return new ValidationString(MaxTextLength);
        }

        /// <summary>
        /// Gets the validation limit for a a user defined value.
        /// </summary>
        public static ValidationString UserDefinedTextValueValidationLimits()
        {
            return new ValidationString(true, MaxTextLength);
        }

        /// <summary>
        /// Gets the validation limits on the solution name for Ligand Immobilization.
        /// </summary>
        public virtual ValidationString SolutionNameValidationLimitsImmobilization()
		{
			// Immobilization solution names allow up to 45 characters, compared with 35
			// (MaxTextLength) everywhere else.
			return new ValidationString(45);
		}
        /// <summary>
        /// Gets the validation limit for a a user defined numeric value.
        /// </summary>
        public static ValidationDouble UserDefinedNumericValueValidationLimits()
        {
            // The numeric range uses float bounds, so user values must fit in a float even though
            // they are validated as doubles.
            return new ValidationDouble(float.MinValue, float.MaxValue);
        }

		/// <summary>
		/// Gets the validation limits on the cutom variable name.
		/// </summary>
		public virtual ValidationString CustomVariableNameValidationLimits()
		{
			return new ValidationString(MaxTextLength);
		}

        /// <summary>
		/// Gets or sets a value indicating whether this instance is flanking contact time variable.
		/// </summary>
		/// <value><c>true</c> if this instance is flanking contact time variable; otherwise, <c>false</c>.</value>
		public virtual bool IsFlankingContactTimeVariable { get => false; set { } }

		/// <summary>
		/// Gets or sets the flanking contact time.
		/// </summary>
		/// <value>The flanking contact time.</value>
		public virtual int FlankingContactTime { get; set; }

		/// <summary>
		/// Gets the validation limits for an flanking contact time.
		/// </summary>
		public virtual ValidationDouble FlankingContactTimeValidationLimits()
		{
			return new ValidationDouble(0, double.MaxValue);
		}

		/// <summary>
		/// Gets or sets the concentration.
		/// </summary>
		/// <value>The concentration.</value>
		public virtual double? Concentration { get => null; set { } }

		/// <summary>
		/// Gets or sets the molecular weight.
		/// </summary>
		/// <value>The molecular weight.</value>
		public virtual double? MolecularWeight { get => null; set { } }

        /// <summary>
		/// Gets or sets a value indicating whether this instance is concentration variable.
		/// </summary>
		/// <value><c>true</c> if this instance is concentration variable; otherwise, <c>false</c>.</value>
		public virtual bool IsConcentrationVariable { get => false; set { } }

        /// <summary>
        /// Gets the validation limits for a concentration value.
        /// </summary>
        public virtual ValidationDouble ConcentrationValidationLimits()
		{
			return new ValidationDouble(0, 1000000);
		}

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dilution predefined variable.
        /// </summary>
        public virtual bool IsDilutionVariable { get => false; set { } }

		/// <summary>
		/// Gets or sets the dilution value.
		/// </summary>
		public virtual double? Dilution { get; set; }

        /// <summary>
        /// Gets the validation limits for a dilution value.
        /// </summary>
        public virtual ValidationDouble DilutionValidationLimits()
        {
            return new ValidationDouble(1, 99999);
        }

        /// <summary>
		/// Gets or sets a value indicating whether this instance is molecular weight variable.
		/// </summary>
		/// <value><c>true</c> if this instance is molecular weight variable; otherwise, <c>false</c>.</value>
		public virtual bool IsMolecularWeightVariable { get => false; set { } }

        /// <summary>
        /// Gets the validation limits for a molecular weight value.
        /// </summary>
        public virtual ValidationDouble MolecularWeightValidationLimits()
		{
			return new ValidationDouble(0, 1000000000);
		}

		/// <summary>
		/// Gets or sets the mix fraction.
		/// </summary>
		/// <value>The mix fraction.</value>
		public virtual int MixFraction { get; set; }

		/// <summary>
		/// Gets the validation limits on the mix fraction.
		/// </summary>
		public virtual ValidationDouble FractionValidationLimits()
		{
			return new ValidationDouble(0, double.MaxValue);
		}

        /// <summary>
        /// Gets the stabilization period.
        /// </summary>
        /// <value>The stabilization period.</value>
        public virtual int StabilizationPeriod { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is stabilization period.
		/// </summary>
		/// <value><c>true</c> if this instance is stabilization period; otherwise, <c>false</c>.</value>
		public virtual bool IsStabilizationPeriod { get => false; set { } }

		/// <summary>
		/// Gets the flow rate.
		/// </summary>
		/// <value>The flow rate.</value>
		public virtual int FlowRate { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is flow rate variable.
		/// </summary>
		/// <value><c>true</c> if this instance is flow rate variable; otherwise, <c>false</c>.</value>
		public virtual bool IsFlowRateVariable { get => false; set { } }

		/// <summary>
		/// Gets the validation limits on the flow rate.
		/// </summary>
		public virtual ValidationDouble FlowRateValidationLimits()
		{
			return new ValidationDouble(0, double.MaxValue);
		}

		/// <summary>
		/// Gets or sets the dissociation time.
		/// </summary>
		/// <value>The dissociation time.</value>
		public virtual int DissociationTime { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance has variable dissociation time.
		/// </summary>
		/// <value><c>true</c> if this instance has variable dissociation time; otherwise, <c>false</c>.</value>
		public virtual bool IsDissociationTimeVariable { get; set; }

		/// <summary>
		/// Gets the validation limits on the dissocations time.
		/// </summary>
		public virtual ValidationDouble DissociationTimeValidationLimits()
		{
			return new ValidationDouble(0, double.MaxValue);
		}

		/// <summary>
		/// Gets or sets the contact time.
		/// </summary>
		/// <value>The contact time.</value>
		public virtual int ContactTime { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is contact time variable.
		/// </summary>
		/// <value><c>true</c> if this instance is contact time variable; otherwise, <c>false</c>.</value>
		public virtual bool IsContactTimeVariable { get => false; set { } }

		/// <summary>
		/// Gets the wait time.
		/// </summary>
		public virtual double WaitTime { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is wait time variable.
		/// </summary>
		/// <value><c>true</c> if this instance is wait time variable; otherwise, <c>false</c>.</value>
		public virtual bool IsWaitTimeVariable { get => false; set { } }

		/// <summary>
		/// Gets the validation limits for a wait time.
		/// </summary>
		public virtual ValidationDouble WaitTimeValidationLimits()
		{
			return new ValidationDouble(0, double.MaxValue);
		}

        /// <summary>
        /// Gets or sets a value indicating whether [use predip position].
        /// </summary>
        /// <value><c>true</c> if [use predip position]; otherwise, <c>false</c>.</value>
		public virtual bool UsePredipPosition { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [use predip position].
		/// </summary>
		/// <value><c>true</c> if [use predip position]; otherwise, <c>false</c>.</value>
		public virtual bool UsePredipMixSolutionPosition { get; set; }

		/// <summary>
		/// Gets or sets the flow cells the command flows through, in order.
		/// </summary>
		public FlowPathValue FlowPathValue { get; set; }

		public bool IsFixedFlowPathValue { get; set; }

		public bool IsFixedFlankingFlowPathValue { get; set; }

		/// <summary>
		/// Gets or sets the flow path parts that cannot be chosen for this command.
		/// </summary>
		public List<string> UnusableFlowParts { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the fluidics are washed between the solutions of the injection.
		/// </summary>
		public virtual bool PreWash { get; set; }

		/// <summary>
		/// Gets the child commands in use; all of them unless a command uses only some.
		/// </summary>
		public virtual List<BaseCommand> GetUsedChildCommands() => ChildCommands;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is high viscosity.
		/// </summary>
		/// <value><c>true</c> if this instance is high viscosity; otherwise, <c>false</c>.</value>
		public virtual bool IsHighViscosity { get => false; set { } }

		/// <summary>
		/// Gets or sets a value indicating whether this instance has errors.
		/// </summary>
		/// <value><c>true</c> if this instance has errors; otherwise, <c>false</c>.</value>
		[CompareIgnore]
		public bool HasErrors { get; set; }

		/// <summary>
		/// Gets or sets the volume of the well during mix phase (uL).
		/// WARNING: This method is deprecated and will not replace any method builder saved method. 
		/// </summary>
		[CompareIgnoreMergeAssayStep]
        [Obsolete("MixWellVolume is deprecated", true)]
		public virtual int MixWellVolume { get; set; }

        /// <summary>
        /// Gets the current flow cell selection.
        /// </summary>
        /// <value>The current flow cell selection to string.</value>
        [CompareIgnore]
	    public string CurrentFlowCellSelectionToString => FlowCellSelectionTypeToString(FlowCellSelection);

        private static string FlowCellSelectionTypeToString(FlowCellSelectionType type)
        {
            switch (type)
            {
                case FlowCellSelectionType.Both:
                    // Both cells are listed as "1,2" with no space.
                    return "1,2";
                case FlowCellSelectionType.First:
                    return "1";
                case FlowCellSelectionType.Second:
                    return "2";
                default:
                    // Any FlowCellSelectionType other than Both, First and Second throws, and so
                    // does CurrentFlowCellSelectionToString.
                    throw new ArgumentOutOfRangeException("type");
            }
        }

		#endregion
		#region --Additional Methods--

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A copy of the command.</returns>
        public virtual BaseCommand Clone()
        {
            // MemberwiseClone copies references. The clone shares ChildCommands, the positioning
            // groups and InstrumentCommandConfigurationWrapper with the original, and Id and
            // NameIdentifier are copied unchanged.
            var clone = (BaseCommand)MemberwiseClone();
            // Only UniqueId is regenerated, so the original and the clone differ by UniqueId while
            // keeping the same Id.
            clone.UniqueId = Guid.NewGuid();
            // Custom variables get a deep copy only for commands that allow them. Otherwise the
            // clone shares the original's CustomVariables list, and adding to one list affects
            // both.
            if (CanHaveCustomVariables())
            {
                // A fresh list must be set before adding the copies. Otherwise the copies would be
                // added to the list shared with the original.
                clone.SetCustomVariables(new List<CustomVariable>());
                foreach (var customVariable in CustomVariables)
                {
	                clone.CustomVariables.Add(customVariable.Clone());
                }
            }

            return clone;
        }

		/// <summary>
		/// Checks the validity of the command.
		/// </summary>
		/// <returns>Null if the command has no validation errors, if the command has 
		/// validation errors a string with all validation errors is returned.</returns>
		public virtual string Verify()
		{
			return null;
		}

        /// <summary>
        /// Releases all the resources owned by the command.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Suppresses finalization as the standard dispose pattern does, even though this base
            // class defines no finalizer.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases all the resources owned by the command.
        /// </summary>
        /// <param name="disposing">If <see langword="true" /> is set, call <see cref="IDisposable.Dispose" /> on managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The base class owns no resources. The flag only keeps overrides from releasing
                // twice.
                _disposed = true;
            }
        }

		/// <summary>
		/// Calculates the volume.
		/// </summary>
        /// <param name="contactTime">the contact time on involed channels</param>
        /// <param name="flowRate">the flow rate on involved channels</param>
		/// <returns></returns>
		public static string CalculateVolumeAsInvariantString(int contactTime, int flowRate)
		{
			string strcontactTime = Math.Round(((contactTime * (double)flowRate) / 60.0), 3).ToString(CultureInfo.InvariantCulture);
			return strcontactTime;
        }

        /// <summary>
        /// Calculates the volume.
        /// </summary>
        /// <param name="contactTime">the contact time on involed channels</param>
        /// <param name="flowRate">the flow rate on involved channels</param>
        /// <returns></returns>
        protected static double CalculateVolumeAsDouble(int contactTime, int flowRate)
        {
            // Same formula as CalculateVolumeAsInvariantString, rounded to 3 places, but the
            // product contactTime * flowRate is formed in int before the division by 60.0. For
            // example, 45 and 10 give 450 / 60 = 7.5.
            double cttime = Math.Round(((contactTime * flowRate) / 60.0d), 3);
            return cttime;
        }

		/// <summary>
		/// Calculates the volume.
		/// </summary>
		/// <param name="contactTime">the contact time on involed channels</param>
		/// <param name="flowRate">the flow rate on involved channels</param>
		/// <returns>the calculated volume</returns>
		internal static double CalculateVolume(int contactTime, int flowRate)
		{
			// Unrounded form of the same formula. For example, 10 and 7 give 70 / 60 = 1.1666…,
			// which the rounding variants would report as 1.167.
			return ((contactTime * flowRate) / 60.0d);
		}

        /// <summary>
        /// Calculates the volume.
        /// </summary>
        /// <param name="multiplikatorOne">the contact time on involed channels</param>
        /// <param name="multiplicatorTwo">the flow rate on involved channels</param>
        /// <param name="divisionValue">the divison value</param>
        /// <returns>the calculated volume</returns>
        internal static double CalculateVolume(double multiplikatorOne, int multiplicatorTwo, int divisionValue)
        {
            // The caller supplies the divisor, so a divisionValue of 0 gives an infinite or NaN
            // double here, not an exception.
            return ((multiplikatorOne * multiplicatorTwo) / divisionValue);
        }

        /// <summary>
        /// Builds the position row list.
        /// </summary>
        /// <param name="channelSelections">The channel selections.</param>
        /// <returns></returns>
        public virtual List<ICommandPositionRow> BuildPositionRowList(IList<ChannelSelection> channelSelections)
        {
            var positionRows = new List<ICommandPositionRow>();
            // The Solution row is always created first. The predip lookups below depend on it
            // being present.
            AddPositionsRow(positionRows, channelSelections, PositionRowType.Injection, SolutionName, 1);

            if (IsMix)
            {
                // Mix rows are only created for mix commands, always as MixSolution followed by
                // MixWell.
                AddPositionsRow(positionRows, channelSelections, PositionRowType.MixSolution, MixSolution, 1);
                AddPositionsRow(positionRows, channelSelections, PositionRowType.MixPosition, "Mix position", 1);
                if (UsePredipMixSolutionPosition)
                {
                    // The predip mix row wraps the channels of the MixSolution row created just
                    // above, so it must come after that row.
                    AddPredipPositionsRow(positionRows, PositionRowType.PredipMixSolution, positionRows.First(x => x.PositionRowType == PositionRowType.MixSolution).Channels, 1);
                }
            }

            if (UsePredipPosition)
            {
                // The predip row wraps the Solution row's channels rather than copying them, so
                // changes to the solution channels show through, with the " (Predip)" suffix
                // appended to the name.
                AddPredipPositionsRow(positionRows, PositionRowType.Predip, positionRows.First(x => x.PositionRowType == PositionRowType.Injection).Channels, 1);
            }

            return positionRows;
        }

        /// <summary>
        /// Refreshes positions rows.
        /// </summary>
        /// <param name="positionRows">The position rows.</param>
        /// <param name="channelSelections">The channel selections.</param>
        /// <exception cref="System.ArgumentNullException">positionRows</exception>
        public virtual void RefreshPositionsRows(List<ICommandPositionRow> positionRows, List<ChannelSelection> channelSelections)
        {
            if (positionRows == null)
            {
                throw new ArgumentNullException("positionRows");
            }

            // Whether mix rows are present is judged only by the MixPosition row.
            if (IsMix && positionRows.All(x => x.PositionRowType != PositionRowType.MixPosition))
            {
                AddPositionsRow(positionRows, channelSelections, PositionRowType.MixSolution, MixSolution, 1);
                AddPositionsRow(positionRows, channelSelections, PositionRowType.MixPosition, "Mix position", 1);
            }
            else if (!IsMix && positionRows.Any(x => x.PositionRowType == PositionRowType.MixPosition))
            {
                // Assumes MixSolution and MixPosition rows always exist together. First throws if the
                // MixSolution row is absent.
                positionRows.Remove(positionRows.First(x => x.PositionRowType == PositionRowType.MixSolution));
                positionRows.Remove(positionRows.First(x => x.PositionRowType == PositionRowType.MixPosition));
            }

            // Predip refresh runs after the mix rows have been added or removed, because the
            // predip mix row maps the channels of the MixSolution row.
            RefreshPredipPositionsRows(positionRows, UsePredipPosition, PositionRowType.Predip);
            // A predip mix row is only kept while the command is a mix, even when
            // UsePredipMixSolutionPosition is set.
            RefreshPredipPositionsRows(positionRows, UsePredipMixSolutionPosition && IsMix, PositionRowType.PredipMixSolution);
        }

        private void RefreshPredipPositionsRows(List<ICommandPositionRow> positionRows, bool usePredipPosition, PositionRowType prediPositionRowType)
        {
            // Three cases: add the row when it is wanted and missing, re-point its channels when
            // it is wanted and present, and remove it when it is not wanted. When it is neither
            // wanted nor present, nothing changes.
            if (usePredipPosition && positionRows.All(x => x.PositionRowType != prediPositionRowType))
            {
                AddPredipPositionsRow(positionRows, prediPositionRowType, prediPositionRowType == PositionRowType.Predip ? PredipMappedChannels(positionRows) : PredipMixSolutionMappedChannels(positionRows), 1);
            }
            else if (usePredipPosition && positionRows.Any(x => x.PositionRowType == prediPositionRowType))
            {
                // The existing row keeps its own channel objects, but their backing data is
                // re-pointed to the current source row. This picks up source channels that were
                // recreated.
                UpdatePredipPositionRow(positionRows.First(x => x.PositionRowType == prediPositionRowType), prediPositionRowType == PositionRowType.Predip ? PredipMappedChannels(positionRows) : PredipMixSolutionMappedChannels(positionRows));
            }
            else if (!usePredipPosition && positionRows.Any(x => x.PositionRowType == prediPositionRowType))
            {
                positionRows.Remove(positionRows.First(x => x.PositionRowType == prediPositionRowType));
            }
        }

        /// <summary>
        /// Virtual so that derived commands can map predip channels to a row other than Solution.
        /// This base version throws if no Solution row exists.
        /// </summary>
        internal virtual List<ICommandChannelCycleData> PredipMappedChannels(List<ICommandPositionRow> positionRows)
        {
            return positionRows.First(x => x.PositionRowType == PositionRowType.Injection).Channels;
        }

        internal virtual List<ICommandChannelCycleData> PredipMixSolutionMappedChannels(List<ICommandPositionRow> positionRows)
        {
            return positionRows.First(x => x.PositionRowType == PositionRowType.MixSolution).Channels;
        }

        #region -- Position row helpers --

        /// <summary>
        /// Adds a positions row.
        /// </summary>
        /// <param name="positionRows">The position rows.</param>
        /// <param name="channelSelections">The channel selections.</param>
        /// <param name="positionRowType">Type of the position row.</param>
        /// <param name="solution">The solution.</param>
        /// <param name="injectionNumber">The injection number.</param>
        /// <exception cref="System.ArgumentNullException">positionRows</exception>
        protected void AddPositionsRow(List<ICommandPositionRow> positionRows, IList<ChannelSelection> channelSelections, PositionRowType positionRowType, string solution, int injectionNumber)
        {
            if (positionRows == null)
            {
                throw new ArgumentNullException("positionRows");
            }

            // The row is added to the list before its channels are filled, so the list holds the
            // row even if filling the channels fails.
            var neCommandPositionRow = new CommandPositionRow
            {
                InjectNumber = injectionNumber,
                PositionRowType = positionRowType,
            };

            positionRows.Add(neCommandPositionRow);

            // Channels are added in ascending channel number, whatever order the selections arrive
            // in, so vial index i in CreatePositioningRow follows that ordering.
            foreach (var channelSelection in channelSelections.OrderBy(x => x.ChannelNumber))
            {
                // Each channel starts with the given solution name and keeps a back reference to
                // this command.
                neCommandPositionRow.Channels.Add(new CommandChannelCycleData(this, channelSelection.ChannelNumber, solution)
                {
                    IsChannelUsed = channelSelection.IsChannelUsed
                });
            }
        }

        /// <summary>
        /// Adds a predip positions row.
        /// </summary>
        /// <param name="positionRows">The position rows.</param>
        /// <param name="positionRowType">Type of the position row.</param>
        /// <param name="channels">The channels.</param>
        /// <param name="injectNumber">The inject number.</param>
        /// <exception cref="System.ArgumentNullException">
        /// positionRows
        /// or
        /// channels
        /// </exception>
        protected static void AddPredipPositionsRow(List<ICommandPositionRow> positionRows, PositionRowType positionRowType, IEnumerable<ICommandChannelCycleData> channels, int injectNumber)
        {
            if (positionRows == null)
            {
                throw new ArgumentNullException("positionRows");
            }

            if (channels == null)
            {
                throw new ArgumentNullException("channels");
            }

            var commandPositionRow = new CommandPositionRow
            {
                InjectNumber = injectNumber,
                PositionRowType = positionRowType
            };

            positionRows.Add(commandPositionRow);

            foreach (var commandChannelCycleData in channels)
            {
                // Each predip channel wraps the source channel and adds a fixed suffix, "
                // (Predip)" for predip rows and " (Predip mix solution)" for every other type.
                commandPositionRow.Channels.Add(new CommandChannelCycleDataMapped(commandChannelCycleData, positionRowType == PositionRowType.Predip ? PredipSolutionConstantPostValue : PredipMixSolutionConstantPostValue));
            }
        }

        /// <summary>
        /// Updates the predip position row.
        /// </summary>
        /// <param name="commandPositionRow">The command position rows.</param>
        /// <param name="channels">The channels.</param>
        /// <exception cref="System.ArgumentNullException">
        /// commandPositionRow
        /// or
        /// channels
        /// </exception>
        protected static void UpdatePredipPositionRow(ICommandPositionRow commandPositionRow, IEnumerable<ICommandChannelCycleData> channels)
        {
            if (commandPositionRow == null)
            {
                throw new ArgumentNullException("commandPositionRow");
            }

            if (channels == null)
            {
                throw new ArgumentNullException("channels");
            }

            foreach (var channel in channels)
            {
                // Assumes every source channel number already has a mapped channel in the row, so
                // First throws otherwise. The cast requires that the row was built by
                // AddPredipPositionsRow.
                var savedChannel = commandPositionRow.Channels.First(c => c.ChannelNumber == channel.ChannelNumber);
                ((CommandChannelCycleDataMapped)savedChannel).CommandChannelCycleDataBackingObject = channel;
            }
        }
	    #endregion

        /// <summary>
        /// Customs the variable names.
        /// </summary>
        /// <returns></returns>
        public List<string> CustomVariableNames()
        {
            var names = new List<string>();
            // Returns a new list, so changing it does not affect CustomVariables.
            names.AddRange(CustomVariables.Select(c => c.Name));

            return names;
        }

        /// <summary>
        /// Refreshes the cycle instance.
        /// </summary>
        /// <param name="commandChannelCycleData">The command channel cycle data.</param>
        /// <param name="positionRowType">Type of the position row.</param>
        /// <exception cref="System.ArgumentNullException">commandChannelCycleData</exception>
        public virtual void RefreshCycleInstance(CommandChannelCycleData commandChannelCycleData, PositionRowType positionRowType)
        {
            if (commandChannelCycleData == null)
            {
                throw new ArgumentNullException("commandChannelCycleData");
            }

            // Custom variables are synchronised for every row type, including MixWell, before the
            // solution name is handled.
            RefreshCustomVariables(commandChannelCycleData);

            switch (positionRowType)
            {
                case PositionRowType.MixSolution:
                    // When the mix solution is a variable, each channel keeps its own entered
                    // name. Otherwise the command value overwrites it.
                    if (!IsMixSolutionVariable)
                    {
                        commandChannelCycleData.SolutionName = MixSolution;
                    }
                    break;

                case PositionRowType.MixPosition:
                    // Mix well rows keep whatever solution name they already hold.
                    break;

                default:
                    // Every remaining row type, including Solution, Predip and flanking rows,
                    // takes SolutionName unless the solution is a variable.
                    if (!IsSolutionVariable)
                    {
                        commandChannelCycleData.SolutionName = SolutionName;
                    }
                    break;
            }
        }

        /// <summary>
        /// Refreshes the custom variables.
        /// </summary>
        /// <param name="commandChannelCycleData">The command channel cycle data.</param>
        /// <exception cref="System.ArgumentNullException">commandChannelCycleData</exception>
        protected void RefreshCustomVariables(CommandChannelCycleData commandChannelCycleData)
        {
	        if (commandChannelCycleData == null)
	        {
		        throw new ArgumentNullException("commandChannelCycleData");
	        }

	        // Starts with every per-channel value as a candidate for removal. Each one still
	        // matched by a command variable is taken out of the list below.
	        var unusedVariables = commandChannelCycleData.CustomVariableValues.ToList();
	        foreach (var customVariable in CustomVariables)
	        {
		        // Per-channel values are matched to command variables by Id, not by name, so
		        // renaming a variable keeps the values entered per channel.
		        var channelVariable = commandChannelCycleData.CustomVariableValues.FirstOrDefault(x => x.Id == customVariable.Id);
		        if (channelVariable == null)
		        {
			        // A variable that is new to this channel gets the command's default Value and
			        // ValueType.
			        commandChannelCycleData.CustomVariableValues.Add(new CustomVariable
			        {
                        Id = customVariable.Id,
				        Name = customVariable.Name,
				        ValueType = customVariable.ValueType,
				        Value = customVariable.Value
			        });
		        }
		        else
		        {
			        // Don't touch Value property - let edit views perform cleanup when required
			        channelVariable.Name = customVariable.Name;

					// If resetting the value type to the customvariable ensure a reset of its value.
					if (channelVariable.ValueType != customVariable.ValueType)
					{
						channelVariable.ValueType = customVariable.ValueType;
						// A changed type resets the value to the command default, so a text value
						// is not carried over into a numeric variable or the reverse.
						channelVariable.Value = customVariable.Value;
					}

					unusedVariables.RemoveAll(x => x.Id == customVariable.Id);
		        }
	        }

	        // Removes values whose variable no longer exists on the command. This runs after the
	        // loop so the collection being enumerated above is not modified.
	        foreach (var unusedVariable in unusedVariables)
	        {
		        commandChannelCycleData.CustomVariableValues.RemoveAll(x => x.Id == unusedVariable.Id);
	        }
        }

        /// <summary>
        /// Sets the custom variables.
        /// </summary>
        /// <param name="customVariables">The custom variables.</param>
        public void SetCustomVariables(List<CustomVariable> customVariables)
        {
            // Stores the given list by reference, so later changes by the caller show up in this
            // command.
            CustomVariables = customVariables;
        }

        /// <summary>
        /// Removes the custom variable.
        /// </summary>
        /// <param name="model">The model.</param>
        public virtual void RemoveCustomVariable(CustomVariable model)
        {
            // Removal uses the list's equality comparison. Per-channel values are dropped on the
            // next RefreshCustomVariables, not here.
            CustomVariables.Remove(model);
        }

        /// <summary>
        /// Adds the custom variable.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="type">The variable value type.</param>
        /// <returns></returns>
        public virtual CustomVariable AddCustomVariable(string name, VariableValueType type)
        {
            var id = FindNewVariableId();
            var newCustomVariable = new CustomVariable
            {
                Id = id,
                Name = name,
				ValueType = type,
				Value = type == VariableValueType.Numeric ? null : string.Empty,
			};
            CustomVariables.Add(newCustomVariable);

	        return newCustomVariable;
        }

        private int FindNewVariableId()
        {
            // Identifiers start at 1 for the first variable.
            if (CustomVariables.Count == 0)
            {
                return 1;
            }

            // The next identifier is the current maximum plus 1, so gaps are not reused. For
            // example, existing ids 1 and 4 give 5. Ids are matched by value in
            // RefreshCustomVariables, so reuse would tie new variables to stale per-channel
            // values.
            return CustomVariables.OrderByDescending(x => x.Id).First().Id + 1;
        }

        /// <summary>
        /// Determines whether the command can have custom variables.
        /// </summary>
		/// <returns> True if the command can have custom variables, otherwise false.</returns>
        public virtual bool CanHaveCustomVariables()
        {
            return false;
        }

		/// <summary>
		/// Creates a positioning row.
		/// </summary>
		/// <param name="method">The method.</param>
		/// <param name="parameters">The calculation parameters.</param>
		/// <param name="volumeCalculator">The volume calculator.</param>
		/// <returns>A positioning row based on the command.</returns>
        public virtual PositioningRow CreatePositioningRow(Method method, CommandVolumeCalculationParameters parameters, IInjectVolumeCalculator volumeCalculator)
        {
            var commandPositionRow = parameters.PositionRow;
            // The row volume comes from the derived command's GetRowVolume for this specific row.
            var positioningRow = new PositioningRow(commandPositionRow.PositionLocked, GetRowVolume(volumeCalculator, parameters), commandPositionRow.PositionRowType);
            switch (commandPositionRow.PositionRowType)
            {
                case PositionRowType.MixSolution:
                    positioningRow.Group = MixSolutionGroup;
                    break;
                case PositionRowType.MixPosition:
                    positioningRow.Group = MixWellGroup;
                    break;
                case PositionRowType.Predip:
                    positioningRow.Group = PredipGroup;
                    break;
                case PositionRowType.PredipMixSolution:
                    positioningRow.Group = PredipMixSolutionGroup;
                    break;
                // Solution rows and any other unlisted row type use the main PositioningGroup.
                default:
                    positioningRow.Group = PositioningGroup;
                    break;
            }

            for (var i = 0; i < commandPositionRow.Channels.Count; i++)
            {
                // Vials are filled by channel index, so Vials must be at least as long as the
                // row's channel list.
                positioningRow.Vials[i] = CreatePositioningVial(method, commandPositionRow.Channels[i], commandPositionRow.PositionRowType);
            }

            return positioningRow;
        }

		/// <summary>
		/// Creates the positioning vial.
		/// </summary>
        /// <param name="method"></param>
		/// <param name="commandChannelCycleData">The command channel cycle data.</param>
        /// <param name="positionRowType">Type of the position row.</param>
		/// <returns></returns>
		public virtual PositioningVial CreatePositioningVial(Method method, ICommandChannelCycleData commandChannelCycleData, PositionRowType positionRowType)
        {
            var solution = method.RunningBuffer;
            var isUsed = method.IsChannelUsed(commandChannelCycleData.ChannelNumber);
            // An unused channel gets the method's running buffer, except in a mix well, which
            // always keeps the channel's own solution name. A null name becomes empty.
            if (isUsed || positionRowType == PositionRowType.MixPosition)
            {
                solution = commandChannelCycleData.SolutionName ?? string.Empty;
            }

            var positioningVial = new PositioningVial(
                solution,
                positionRowType,
                commandChannelCycleData.CustomVariableValues.Select(v => new PositioningVialVariable(v.Name, v.Value, (int)v.ValueType)),
                method.IsChannelUsed(commandChannelCycleData.ChannelNumber)
            );

            // Concentration, molecular weight and dilution are attached only to used Solution and
            // Predip vials. Each is included when it is either a variable or has a fixed value on
            // the command.
            if ((positionRowType == PositionRowType.Injection || positionRowType == PositionRowType.Predip) && isUsed)
            {
                if ((IsConcentrationVariable || Concentration != null))
                    positioningVial = positioningVial.WithConcentration(commandChannelCycleData.Concentration);

                if ((IsMolecularWeightVariable || MolecularWeight != null))
                    positioningVial = positioningVial.WithMolecularWeight(commandChannelCycleData.MolecularWeight);

                if ((IsDilutionVariable || Dilution != null))
                    positioningVial = positioningVial.WithDilution(commandChannelCycleData.Dilution);

                // The unit of this command type, as the method's unit settings give it (M when none).
                positioningVial.ConcentrationUnit = method.ConcentrationUnitSettings.FirstOrDefault(s => s.CommandType == CommandType)?.ConcentrationUnitType ?? ConcentrationUnit.M;
            }

            return positioningVial;
        }

        /// <summary>
        /// Validates the static inject volume.
        /// </summary>
        /// <returns>VolumeValidationResult containing information needed for displaying diagnostics of a volume validation failure.</returns>
        public VolumeValidationResult ValidateStaticInjectVolume()
        {
            //If flowRate or contactTime is a variable we can not validate yet,
            //so we treat it as valid to preven breaking functionality at this point.
            if (IsFlowRateVariable || IsContactTimeVariable)
            {
                // Returns a volume of 0 with limits 0 and 0 and the Valid type. The real check
                // happens per position row through ValidateVariableContactTime once the variable
                // values are known.
                return new VolumeValidationResult(0, VolumeValidationProblemType.Valid, 0, 0);
            }

            // Reaching this line means neither flow rate nor contact time is a variable, so
            // passing a null row is acceptable here.
            return ValidateInjectVolume(null);
        }

        /// <summary>
        /// Checks whether there is a variable with the same name as the new command variable name.
        /// </summary>
        /// <param name="newCustomVariableName">The new name of the custom variable.</param>
        /// <param name="allowOneMatchingInstance">Whether one matching instance is allowed in validation.</param>
        /// <returns>True if the variable name is unique, otherwise false.</returns>
        public bool CustomVariableNameIsNotUnique(string newCustomVariableName, bool allowOneMatchingInstance)
        {
            var allOtherCustomkVariableNames = CustomVariableNames();
            // CustomVariableNames always builds a new list, so this branch does not fire for the
            // shown implementation.
            if (allOtherCustomkVariableNames == null)
            {
                return true;
            }
            // Unlike the predefined-name check, this match is ordinal and case-sensitive and does
            // not trim. "Conc1" and "conc1" count as different names here.
            var matchingCustomVariableNames = allOtherCustomkVariableNames.Where(name => name.Equals(newCustomVariableName)).ToList();
            // Pass true when the name already belongs to one of this command's variables, since
            // that variable matches itself once. Only a second occurrence then counts as a
            // duplicate.
            if (allowOneMatchingInstance)
            {
                return matchingCustomVariableNames.Count > 1;
            }
            return matchingCustomVariableNames.Count > 0;
        }

        /// <summary>
        /// Checks whether the new command variable name corresponds to a name for a Predefined Variable.
        /// </summary>
        /// <param name="newCustomVariableName">The new name of the custom variable.</param>
        /// <returns>True if the variable name matches a name for a Predefined Variable, false if not.</returns>
        public static bool CustomVariableNameMatchesPredefinedVariableName(string newCustomVariableName)
	    {
            // The match ignores case and surrounding whitespace, so " position " is rejected as a
            // custom variable name because of "Position". A null name is trimmed to null and does
            // not match.
            return PredefinedVariablesNames().Contains(newCustomVariableName?.Trim(), StringComparer.OrdinalIgnoreCase);
	    }

        /// <summary>
        /// Validates the inject volume.
        /// </summary>
        /// <param name="positionRow">The position row.</param>
        /// <exception cref="System.ArgumentException">The flow rate is null</exception>
        public virtual VolumeValidationResult ValidateInjectVolume(ICommandPositionRow positionRow)
        {
            //Real values may differ from the the propertyvalues in the current command
            var contactTime = IsContactTimeVariable ? positionRow.ContactTime : ContactTime;
            var flowRate = IsFlowRateVariable ? positionRow.FlowRate : FlowRate;

            var flowRateValidationResult = FlowRateValidationLimits().Validate(flowRate);

            double cttime = CalculateVolumeAsDouble(contactTime, flowRate);
            var validationType = VolumeValidationProblemType.Valid;
            if (!flowRateValidationResult.IsValid)
            {
                // When the flow rate is outside its limits, the result is returned before any
                // min/max comparison, with the calculated volume and the allowed limits attached.
                return new VolumeValidationResult(cttime, validationType, Convert.ToInt32(FetchAllowedMinInjectionVolume()), Convert.ToInt32(FetchAllowedMaxInjectionVolume()));
            }

            // The comparison uses the unrounded double limits. A volume equal to the min or max
            // counts as valid.
            if (cttime < FetchAllowedMinInjectionVolume())
            {
                validationType = VolumeValidationProblemType.VolumeTooLow;
            }
            else if (cttime > FetchAllowedMaxInjectionVolume())
            {
                validationType = VolumeValidationProblemType.VolumeTooHigh;
            }
            
            // The limits are passed as ints through Convert.ToInt32, which rounds half to even.
            // For example, 0.5 becomes 0, 2.5 becomes 2 and 1.7 becomes 2, so the reported limits
            // can differ from the ones used in the comparison above.
            return new VolumeValidationResult(cttime, validationType, Convert.ToInt32(FetchAllowedMinInjectionVolume()), Convert.ToInt32(FetchAllowedMaxInjectionVolume()));
        }

        /// <summary>
        /// Returns a string representation of a command type.
        /// </summary>
        /// <param name="type">The command type to convert.</param>
        /// <returns>A string that represents the command type.</returns>
        public static string TypeToString(CommandType type)
        {
            switch (type)
            {
                case CommandType.Capture:
                    return "Capture";
                case CommandType.CarryOverControl:
                    return "Carry over control";
                case CommandType.Enhancement:
                    return "Enhancement";
                case CommandType.General:
                    return "General";
                case CommandType.Regeneration:
                    return "Regeneration";
                case CommandType.Analyte:
                    return "Analyte";
                case CommandType.SingleCycleKinetics:
                    return "Single cycle kinetics";
                case CommandType.SolventCorrectionClassic:
                    return "Solvent correction";
                case CommandType.Wait:
                    return "Wait";
                case CommandType.Wash:
                    return "Wash";
                case CommandType.Aba:
                    return "A-B-A";
                case CommandType.Dual:
                    return "Dual";
                default:
                    // Command types not listed here, including any added to the enum later, throw
                    // an exception instead of returning a default label.
                    throw new ArgumentException("Unrecognized type.", "type");
            }
        }

        /// <summary>
        /// Validates the solution of all channel in use.
        /// </summary>
        /// <param name="positionRow">The position row.</param>
        /// <returns>A value indicating whether the variable has a solution name.</returns>
        public bool ValidateVariableSolution(ICommandPositionRow positionRow)
        {
            if (!IsSolutionVariable)
            {
                return true;
            }

            // Check to see if there is at least one channel enabled and one channel with an empty solution name
            return !positionRow.Channels.Any(channel => channel.IsChannelUsed && string.IsNullOrEmpty(channel.SolutionName));
        }

        /// <summary>
        /// Validates the contact time is valid given the flow rate.
        /// </summary>
        /// <param name="positionRow">The position row.</param>
        /// <returns>A value indicating whether the contact time generates a valid volume.</returns>
        public bool ValidateVariableContactTime(ICommandPositionRow positionRow)
        {
            if (!IsContactTimeVariable)
            {
                return true;
            }

            // A contact time variable is judged by the volume it produces together with the row's
            // flow rate.
            return !ValidateInjectVolume(positionRow).IsInvalid;
        }

        /// <summary>
        /// Validates the dissociation time.
        /// </summary>
        /// <param name="value"> The value to validate.</param>
        /// <param name="onlyValidateIfVariable">Whether to only validate if the named variable is a variable.</param>
        /// <returns>A value indicating whether the contact time generates a valid volume.</returns>
        public bool ValidateDissociationTime(double value, bool onlyValidateIfVariable)
        {
            // With onlyValidateIfVariable set to false, the value is always checked against the
            // limits.
            if (onlyValidateIfVariable && !IsDissociationTimeVariable)
            {
                return true;
            }

            var dissociationTimeValidationLimits = DissociationTimeValidationLimits();
            return dissociationTimeValidationLimits.Validate(value).IsValid;
        }

        /// <summary>
        /// Validates the flow rate.
        /// </summary>
        /// <param name="value"> The value to validate.</param>
        /// <param name="onlyValidateIfVariable">Whether to only validate if the named variable is a variable.</param>
        /// <returns>A value indicating whether the contact time generates a valid volume.</returns>
        public bool ValidateFlowRate(double value, bool onlyValidateIfVariable)
        {
            if (onlyValidateIfVariable && !IsFlowRateVariable)
            {
                return true;
            }

            var flowRateValidationLimits = FlowRateValidationLimits();
            return flowRateValidationLimits.Validate(value).IsValid;
        }

        /// <summary>
        /// Validates the flow rate.
        /// </summary>
        /// <param name="value"> The value to validate.</param>
        /// <param name="onlyValidateIfVariable">Whether to only validate if the named variable is a variable.</param>
        /// <returns>A value indicating whether the contact time generates a valid volume.</returns>
        public bool ValidateFlowRate(string value, bool onlyValidateIfVariable)
        {
            if (onlyValidateIfVariable && !IsFlowRateVariable)
            {
                return true;
            }

            var flowRateValidationLimits = FlowRateValidationLimits();
            return flowRateValidationLimits.Validate(value).IsValid;
        }

        /// <summary>
        /// Validates the mix settings is a string if variable, and a value which can be parsed to a double if numeric.
        /// </summary>
        /// <param name="cycleDataList">The list of positions to check.</param>
        /// <returns>A value indicating whether the mix settings are valid.</returns>
        public bool ValidateVariableMixSettings(CommandCycleData cycleDataList)
        {
            if (!IsMix || !IsMixSolutionVariable)
            {
                return true;
            }

            // First throws if the cycle data has no MixSolution row. The check runs only when the
            // command is a mix and its mix solution is a variable.
            return !cycleDataList.PositionRows.First(x => x.PositionRowType == PositionRowType.MixSolution).Channels.Any(channel => channel.IsChannelUsed && string.IsNullOrEmpty(channel.SolutionName));
        }

        /// <summary>
        /// Validates the solution flanking setting is a string if variable.
        /// </summary>
        /// <param name="cycleDataList">The position to validate.</param>
        /// <returns>A value indicating whether the flanking solution is valid.</returns>
        public bool ValidateVariableFlankingSolution(CommandCycleData cycleDataList)
        {
            if (!IsSolutionFlankingVariable)
            {
                return true;
            }

            // First throws if the cycle data has no SolutionFlanking row.
            return !cycleDataList.PositionRows.First(x => x.PositionRowType == PositionRowType.FlankingInjection).Channels.Any(channel => channel.IsChannelUsed && string.IsNullOrEmpty(channel.SolutionName));
        }

        /// <summary>
        /// Validates the flanking contact time.
        /// </summary>
        /// <param name="value"> The value to validate.</param>
        /// <param name="onlyValidateIfVariable">Whether to only validate if the named variable is a variable.</param>
        /// <returns>A value indicating whether the contact time generates a valid volume.</returns>
        public bool ValidateFlankingContactTime(double value, bool onlyValidateIfVariable)
        {
            if (onlyValidateIfVariable && !IsFlankingContactTimeVariable)
            {
                return true;
            }

            return FlankingContactTimeValidationLimits().Validate(value).IsValid;
        }

        /// <summary>
        /// Validates the concentration.
        /// </summary>
        /// <param name="cycleDataList">The position to validate.</param>
        /// <returns>A value indicating whether the concentration is valid.</returns>
        public bool ValidateVariableConcentration(CommandCycleData cycleDataList)
        {
            if (!IsConcentrationVariable)
            {
                return true;
            }

            // A new limits object is built for each used channel. ValidateNullable decides whether
            // a missing concentration counts as valid.
            return !cycleDataList.PositionRows.First(x => x.PositionRowType == PositionRowType.Injection).Channels.Any(channel => channel.IsChannelUsed && !ConcentrationValidationLimits().ValidateNullable(channel.Concentration).IsValid);
        }

        /// <summary>
        /// Validates the molecular weight.
        /// </summary>
        /// <param name="cycleDataList">The position to validate.</param>
        /// <returns>A value indicating whether the molecular weight is valid.</returns>
        public bool ValidateVariableMolecularWeight(CommandCycleData cycleDataList)
        {
            if (!IsMolecularWeightVariable)
            {
                return true;
            }

            return !cycleDataList.PositionRows.First(x => x.PositionRowType == PositionRowType.Injection).Channels.Any(channel => channel.IsChannelUsed && !MolecularWeightValidationLimits().ValidateNullable(channel.MolecularWeight).IsValid);
        }

        /// <summary>
        /// Validates the dilution.
        /// </summary>
        /// <param name="cycleDataList">The position to validate.</param>
        /// <returns>A value indicating whether the dilution is valid.</returns>
        public bool ValidateVariableDilution(CommandCycleData cycleDataList)
        {
            if (!IsDilutionVariable)
            {
                return true;
            }

            // Dilution must fall in the range 1 to 99999 for each used channel.
            return !cycleDataList.PositionRows.First(x => x.PositionRowType == PositionRowType.Injection).Channels.Any(channel => channel.IsChannelUsed && !DilutionValidationLimits().ValidateNullable(channel.Dilution).IsValid);
        }
        #endregion
	}
}
