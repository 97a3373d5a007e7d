/*
 * Builds view models for the ways a column of imported external data can be mapped, each one
 * wrapping a ColumnMapping model object. Callers get instances only through the static factories.
 * The private constructor means only the nested types can derive, and each nested type sets the
 * flag that names its kind. DisplayName and the flags are fixed once the object is built. The
 * new-variable kind writes IsNumeric and NewVariableName edits straight into the mapping that
 * Mapping returns.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport
{
    public abstract class ColumnMappingViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// This property is expression-bodied, so every read builds a fresh instance with its own
        /// IgnoredColumnMapping rather than returning a shared one.
        /// </summary>
        public static ColumnMappingViewModel Ignored => new IgnoredColumnMappingViewModel();

        /// <summary>
        /// The column keeps its name through IgnoredColumnMapping(name), but it is flagged Disabled
        /// instead of IsIgnored.
        /// </summary>
        public static ColumnMappingViewModel DisabledMapping(string name, string id)
        {
            return new DisabledColumnMappingViewModel(name, id);
        }


        public static ColumnMappingViewModel GetPlateIdMappingViewModel(string displayName, string id, string alternativeName)
        {
            return new PlateIdColumnMappingViewModel(displayName, id, alternativeName);
        }

        public static ColumnMappingViewModel Position(string name, string id, PositionRowType positionRowType, int injectionNumber, int numberOfChannels, int poolingGroupIndex)
        {
            return new PositionColumnMappingViewModel(new PositionColumnMapping(positionRowType, injectionNumber, name));
        }

        /// <summary>
        /// A separator is an ignored mapping that also has IsSeparator set, and each read builds a
        /// new one. The object initializer may use the private setter because it runs inside the
        /// class.
        /// </summary>
        public static ColumnMappingViewModel Separator => new IgnoredColumnMappingViewModel { IsSeparator = true };

        public static ColumnMappingViewModel NewVariable(string name)
        {
            return new NewVariableColumnMappingViewModel(new NewVariableColumnMapping(name));
        }

        public static ColumnMappingViewModel CustomVariable(string name)
        {
            return new CustomVariableColumnMappingViewModel(new CustomVariableColumnMapping(name));
        }

        public static ColumnMappingViewModel PredefinedVariable(string name, string id, string alternativeName, CommandCycleDataMapping mapping, bool ignoreInPooling)
        {
            return new PredefinedVariableColumnMappingViewModel(new PredefinedVariableColumnMapping(mapping, name));
        }

        /// <summary>
        /// A solution column uses the same view model type as a predefined variable. Only the
        /// wrapped SolutionColumnMapping, which takes both a data mapping and a no-data mapping,
        /// tells the two apart.
        /// </summary>
        public static ColumnMappingViewModel SolutionVariable(string name, string id, string alternativeName, CommandCycleDataMapping mapping, CommandCycleDataMapping noDataMapping, int poolingGroupIndex)
        {
            return new PredefinedVariableColumnMappingViewModel(new SolutionColumnMapping(mapping, noDataMapping, name));
        }

        public static ColumnMappingViewModel ConcentrationVariable(string name, string id, string alternativeName, int injectionNumber)
        {
            return new ConcentrationVariableColumnMappingViewModel(new ConcentrationColumnMapping(injectionNumber, name));
        }

        #region Inner Types

        private class IgnoredColumnMappingViewModel : ColumnMappingViewModel
        {
            public IgnoredColumnMappingViewModel()
                : base(new IgnoredColumnMapping())
            {
                IsIgnored = true;
            }
        }

        private class DisabledColumnMappingViewModel : ColumnMappingViewModel
        {
            public DisabledColumnMappingViewModel(string name, string id)
                : base(new IgnoredColumnMapping(name))
            {
                Disabled = true;
            }
        }

        private class PlateIdColumnMappingViewModel : ColumnMappingViewModel
        {
            public PlateIdColumnMappingViewModel()
                : base(new PlateIdColumnMapping())
            {
                IsPlateId = true;
            }

            public PlateIdColumnMappingViewModel(string displayName, string id, string alternativeName)
                : base(new PlateIdColumnMapping())
            {
                IsPlateId = true;
            }
        }

        private class PositionColumnMappingViewModel : ColumnMappingViewModel
        {
            public PositionColumnMappingViewModel(ColumnMapping mapping)
                : base(mapping)
            {
                IsPosition = true;
            }
        }

        /// <summary>
        /// Holds the same NewVariableColumnMapping instance that is passed to base, so edits made
        /// through the overrides below can be seen through Mapping.
        /// </summary>
        private class NewVariableColumnMappingViewModel : ColumnMappingViewModel
        {
            public NewVariableColumnMappingViewModel(NewVariableColumnMapping mapping)
                : base(mapping)
            {
                _numericMapping = mapping;
                IsNewVariable = true;
            }

            private readonly NewVariableColumnMapping _numericMapping;

            public override bool IsNumeric
            {
                get => _numericMapping.IsNumeric;
                set => _numericMapping.IsNumeric = value;
            }

            public override string NewVariableName
            {
                get => _numericMapping.VariableName;
                set => _numericMapping.VariableName = value;
            }
        }

        /// <summary>
        /// This kind, like the predefined and concentration kinds below, sets no flag, so all kind
        /// flags stay false and only the wrapped mapping identifies it.
        /// </summary>
        private class CustomVariableColumnMappingViewModel : ColumnMappingViewModel
        {
            public CustomVariableColumnMappingViewModel(CustomVariableColumnMapping mapping)
                : base(mapping)
            {

            }
        }

        private class PredefinedVariableColumnMappingViewModel : ColumnMappingViewModel
        {
            public PredefinedVariableColumnMappingViewModel(ColumnMapping mapping)
                : base(mapping)
            {
            }
        }

        private class ConcentrationVariableColumnMappingViewModel : ColumnMappingViewModel
        {
            public ConcentrationVariableColumnMappingViewModel(ColumnMapping mapping)
                : base(mapping)
            {
            }
        }
        #endregion

        /// <summary>
        /// Copied from the mapping once in the constructor and never updated here, so a later
        /// change to the mapping's name does not show in DisplayName or ToString.
        /// </summary>
        public string DisplayName { get; private set; }

        public bool IsSeparator { get; private set; }

        public bool Disabled { get; private set; }

        public bool IsNewVariable { get; private set; }

        public bool IsIgnored { get; private set; }

        public bool IsPlateId { get; private set; }

        public bool IsPosition { get; private set; }

        /// <summary>
        /// For every kind except the new-variable one, reads give false and writes are dropped.
        /// </summary>
        public virtual bool IsNumeric
        {
            get => false;
            set { }
        }

        /// <summary>
        /// Only the new-variable kind overrides this. Every other kind reads an empty string and
        /// ignores writes.
        /// </summary>
        public virtual string NewVariableName
        {
            get => "";
            set { }
        }

        public override string ToString()
        {
            return DisplayName;
        }


        /// <summary>
        /// Runs before the nested constructor sets its flag. The mapping must not be null, because
        /// its DisplayName is read at once.
        /// </summary>
        private ColumnMappingViewModel(ColumnMapping mapping)
        {
            Mapping = mapping;
            DisplayName = mapping.DisplayName;
        }

        public ColumnMapping Mapping { get; }
    }
}
