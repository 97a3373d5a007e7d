/*
 * Describes one column of an imported table together with the mapping chosen for it. Every apply
 * and query call is forwarded to the current mapping, which starts as an ignored mapping, so an
 * unmapped column does nothing. ApplyMappingToCommand and CleanupMappingToCommandState pass the
 * Command property to the mapping, so Command must be set before they run. A registered callback
 * is told when the name actually changes.
 */
using System;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public class SelectionColumn
    {
        private ISelectionColumnUpdater _selectionColumnCallback;
        private string _name;
        /// <summary>
        /// Starts as an ignored mapping, but MappingDisplayName stays null until SetMapping is
        /// called.
        /// </summary>
        private ColumnMapping _mapping = new IgnoredColumnMapping();

        public string Name
        {
            get { return _name; }
            private set
            {
                // Only a real change notifies the callback. During construction no callback is
                // registered yet, so nothing is notified.
                if(_name == value)
                {
                    return;
                }

                _name = value;
                if(_selectionColumnCallback != null)
                {
                    _selectionColumnCallback.NameChanged();
                }
            }
        }

        public string MappingDisplayName { get; private set; }
        public BaseCommand Command { get; set; }

        public bool CanBeNumeric { get; private set; }
        public bool CanBePosition { get; private set; }
        public bool IsPlateIdColumn => _mapping is PlateIdColumnMapping;
        public bool IsPositionColumn => _mapping is PositionColumnMapping;
        public bool IsIgnoredColumn => _mapping is IgnoredColumnMapping;
        public bool IsCustomColumn => _mapping is CustomVariableColumnMapping;
        public string VariableNameForCustomVariableColumnMapping => (_mapping as CustomVariableColumnMapping)?.VariableName;
        /// <summary>
        /// Mapping can never be null here, because SetMapping rejects null, so this is true exactly
        /// when the mapping is not an ignored one.
        /// </summary>
        public bool HasPlateMapping => _mapping != null && !IsIgnoredColumn;

        public SelectionColumn(string name, bool canBeNumeric, bool canBePosition)
        {
            Name = name;
            CanBeNumeric = canBeNumeric;
            CanBePosition = canBePosition;
        }

        public void SetUpdateCallback(ISelectionColumnUpdater selectionColumnCallback)
        {
            _selectionColumnCallback = selectionColumnCallback;
        }

        internal void UpdateSettings(string name, bool canBeNumeric, bool canBePosition)
        {
            Name = name;
            CanBeNumeric = canBeNumeric;
            CanBePosition = canBePosition;
        }

        public void SetMapping(ColumnMapping mapping)
        {
            if (mapping == null) throw new System.ArgumentNullException("mapping");
            _mapping = mapping;
            MappingDisplayName = mapping.DisplayName;
        }
        
        /// <summary>
        /// A new-variable mapping throws ArgumentNullException if Command is still null.
        /// </summary>
        internal void ApplyMappingToCommand()
        {
            _mapping.ApplyTo(Command);
        }

        internal void CleanupMappingToCommandState()
        {
            _mapping.Cleanup(Command);
        }

        public void ApplyData(TableDataCell data, CommandCycleData commandCycleData, int channelNumber)
        {
            _mapping.ApplyData(data, commandCycleData, channelNumber);
        }

        public void ApplyPosition(ImportedVialPosition position, CommandCycleData commandCycleData, int channelNumber, PlateMapping plateMapping)
        {
            _mapping.ApplyPosition(position, commandCycleData, channelNumber, plateMapping);
        }

        public bool CanBeAppliedTo(ICommandPositionRow row)
        {
            return _mapping.CanBeAppliedTo(row);
        }

        public void ApplyNoDataGiven(CommandCycleData commandCycleData, int channelNumber)
        {
            _mapping.ApplyNoDataGiven(commandCycleData, channelNumber);
        }
    }
}
