/*
 * Maps imported table columns onto the data of a command. ColumnMapping is a base class whose
 * hooks do nothing by default, and each subclass overrides only the hooks it needs. Position
 * mappings write solution positions, and custom-variable, concentration and predefined mappings
 * write cell values into the channel matching a channel number on a selected position row.
 * NewVariableColumnMapping also creates and later removes a custom variable on the command through
 * ApplyTo and Cleanup. CanBeAppliedTo tells which position rows a mapping targets.
 */
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    /// <summary>
    /// Describes where an imported plate sits: its tray and rack indexes and its rack definition.
    /// </summary>
    public class PlateMapping
    {
        public string TableName { get; }
        public Solrato.Platform20.Common.Positioning.RackPositions.RackDefinition RackDefinition { get; }
        public string HotelName { get; }
        public int TrayIndex { get; set; }
        public int RackIndex { get; set; }
        /// <summary>
        /// A rack definition with 12 rows counts as a 96 plate. Any other row count is treated as
        /// the larger layout.
        /// </summary>
        public bool Is96Plate => RackDefinition.RowCount == 12;

        public PlateMapping(string tableName, Solrato.Platform20.Common.Positioning.RackPositions.RackDefinition rackDefinition, string hotelName, int trayIndex, int rackIndex)
        {
            TableName = tableName;
            RackDefinition = rackDefinition;
            HotelName = hotelName;
            TrayIndex = trayIndex;
            RackIndex = rackIndex;
        }
    }

    /// <summary>
    /// Every hook defaults to doing nothing, and CanBeAppliedTo defaults to false, so a plain or
    /// ignored mapping affects nothing.
    /// </summary>
    public class ColumnMapping
    {
        public string DisplayName { get; protected set; }

        public virtual void ApplyTo(BaseCommand command)
        {
            // By default column mappings don't work on change to command
        }

        public virtual void Cleanup(BaseCommand command)
        {
            // By default no cleanup is needed
        }

        public virtual void ApplyData(TableDataCell data, CommandCycleData commandCycleData, int channelNumber)
        {
            // By default column mappings don't work on data        
        }

        public virtual void ApplyPosition(ImportedVialPosition position, CommandCycleData commandCycleData, int channelNumber, PlateMapping plateMapping)
        {
            // By default column mappings don't work on position
        }
        
        public virtual bool CanBeAppliedTo(ICommandPositionRow row)
        {
            return false;
        }

        public virtual void ApplyNoDataGiven(CommandCycleData commandCycleData, int channelNumber)
        {
            // By default column mappings don't work on data
        }
    }

    public class IgnoredColumnMapping : ColumnMapping
    {
        public IgnoredColumnMapping()
        {
            DisplayName = "Ignore";
        }

        public IgnoredColumnMapping(string displayName)
        {
            DisplayName = displayName;
        }
    }

    public class PlateIdColumnMapping : ColumnMapping
    {
        public PlateIdColumnMapping()
        {
            DisplayName = "Plate id";
        }
    }
    
    public class PositionColumnMapping : ColumnMapping
    {
        private readonly PositionRowType _positionRowType;
        private readonly int _injectionNumber;

        public PositionColumnMapping(PositionRowType positionRowType, int injectionNumber, string displayName)
        {
            _positionRowType = positionRowType;
            _injectionNumber = injectionNumber;
            DisplayName = displayName;
        }

        /// <summary>
        /// A bottle position becomes a bottle inject position. A well position becomes a hotel
        /// position whose last index depends on the plate type. On a 96 plate it is channelNumber -
        /// 1. Otherwise each channel owns two slots, so channel 3 on a right position gives
        /// (3-1)*2+1 = 5, and on a left position gives 4.
        /// </summary>
        public override void ApplyPosition(ImportedVialPosition position, CommandCycleData commandCycleData, int channelNumber, PlateMapping plateMapping)
        {
            if (plateMapping == null) throw new System.ArgumentNullException("plateMapping");
            if (position == null) throw new System.ArgumentNullException("position");
            if (commandCycleData == null) throw new System.ArgumentNullException("commandCycleData");
            
            var is96Plate = plateMapping.Is96Plate;
            var isRightPosition = position.IsRightPosition(is96Plate);
            
            var solutionPosition = position.IsBottle ? new InjectPosition(position.Bottle) : new InjectPosition(new HotelPosition(plateMapping.TrayIndex, plateMapping.RackIndex, position.Row, is96Plate ? (channelNumber - 1) : (channelNumber - 1)*2 + (isRightPosition ? 1 : 0)));
            // First throws InvalidOperationException when no row matches the row type and
            // injection number, or when no channel has the given number.
            var row = commandCycleData.PositionRows.First(r => r.PositionRowType == _positionRowType && r.InjectNumber == _injectionNumber);
            // Marks the row as filled from import before the channel's position is set.
            row.IsImportedPosition = true;            
            var channel = row.Channels.First(c => c.ChannelNumber == channelNumber);
            channel.SolutionPosition = solutionPosition;
        }

        public override bool CanBeAppliedTo(ICommandPositionRow row)
        {
            if (row == null) throw new System.ArgumentNullException("row");
            return row.PositionRowType == _positionRowType && row.InjectNumber == _injectionNumber;
        }
    }
    
    public class CustomVariableColumnMapping : ColumnMapping
    {
        public string VariableName { get; set; }

        public CustomVariableColumnMapping(string name)
        {
            DisplayName = name;
            VariableName = name;
        }

        public override void ApplyData(TableDataCell data, CommandCycleData commandCycleData, int channelNumber)
        {
            if (data == null) throw new System.ArgumentNullException("data");
            if (commandCycleData == null) throw new System.ArgumentNullException("commandCycleData");
            
            var row = commandCycleData.PositionRows.First(r => r.PositionRowType == PositionRowType.Injection);
            var channel = row.Channels.First(c => c.ChannelNumber == channelNumber);
            // Single throws unless exactly one custom variable on the channel has this name.
            var variable =  channel.CustomVariableValues.Single(c => c.Name == VariableName);
            // Numeric variables get the parsed number, or null when the cell is not numeric. Text
            // variables get the raw text, with null turned into "".
            variable.Value = variable.ValueType == VariableValueType.Numeric ? data.NullableDoubleValue : data.Value ?? "";
        }

        public override bool CanBeAppliedTo(ICommandPositionRow row)
        {
            if (row == null) throw new System.ArgumentNullException("row");
            return row.PositionRowType == PositionRowType.Injection;
        }
    }
    
    public class NewVariableColumnMapping : CustomVariableColumnMapping
    {
        private CustomVariable _addedVariable;

        public bool IsNumeric { get; set; }
        
        /// <summary>
        /// VariableName keeps the initial name, but the display name is replaced with the fixed
        /// label.
        /// </summary>
        public NewVariableColumnMapping(string initialName) : base(initialName)
        {
            IsNumeric = false;
            DisplayName = "New user defined";
        }

        /// <summary>
        /// Removes any variable added by an earlier call first, so repeated calls leave only one
        /// added variable, with the current name and type.
        /// </summary>
        public override void ApplyTo(BaseCommand command)
        {
            if (command == null) throw new System.ArgumentNullException("command");
            
            if (_addedVariable != null)
            {
                command.RemoveCustomVariable(_addedVariable);
            }
            _addedVariable = command.AddCustomVariable(VariableName, IsNumeric ? VariableValueType.Numeric : VariableValueType.Text);
        }

        /// <summary>
        /// Removes the added variable, if any, and forgets it, so a later ApplyTo starts fresh.
        /// </summary>
        public override void Cleanup(BaseCommand command)
        {
            if (command == null) throw new System.ArgumentNullException("command");
            
            if (_addedVariable != null)
            {
                command.RemoveCustomVariable(_addedVariable);    
            }
            _addedVariable = null;
        }
    }

    public class PredefinedVariableColumnMapping : ColumnMapping
    {
        private readonly CommandCycleDataMapping _mapping;

        public PredefinedVariableColumnMapping(CommandCycleDataMapping mapping, string displayName)
        {
            _mapping = mapping;
            DisplayName = displayName;
        }

        /// <summary>
        /// Passes the cell straight to the supplied delegate, which decides what to write.
        /// </summary>
        public override void ApplyData(TableDataCell data, CommandCycleData commandCycleData, int channelNumber)
        {
            _mapping(data, commandCycleData, channelNumber);
        }

        public override bool CanBeAppliedTo(ICommandPositionRow row)
        {
            if (row == null) throw new System.ArgumentNullException("row");
            return row.PositionRowType == PositionRowType.Injection;
        }
    }

    public class SolutionColumnMapping : PredefinedVariableColumnMapping
    {
        private readonly CommandCycleDataMapping _noDataMapping;

        public SolutionColumnMapping(CommandCycleDataMapping mapping, CommandCycleDataMapping noDataMapping, string displayName) : base(mapping, displayName)
        {
            _noDataMapping = noDataMapping;
        }

        /// <summary>
        /// Runs the no-data delegate with a null cell when the import has no value for this
        /// channel.
        /// </summary>
        public override void ApplyNoDataGiven(CommandCycleData commandCycleData, int channelNumber)
        {
            _noDataMapping(null, commandCycleData, channelNumber);
        }
    }

    public class ConcentrationColumnMapping : ColumnMapping
    {
        private readonly int _injectionNumber;

        public ConcentrationColumnMapping(int injectionNumber, string displayName)
        {
            _injectionNumber = injectionNumber;
            DisplayName = displayName;
        }
        
        public override void ApplyData(TableDataCell data, CommandCycleData commandCycleData, int channelNumber)
        {
            if (data == null) throw new System.ArgumentNullException("data");
            if (commandCycleData == null) throw new System.ArgumentNullException("commandCycleData");
            
            var row = commandCycleData.PositionRows.First(r => r.PositionRowType == PositionRowType.Injection && r.InjectNumber == _injectionNumber);
            var channel = row.Channels.First(c => c.ChannelNumber == channelNumber);
            // A non-numeric cell stores null. An empty cell also stores null.
            channel.Concentration = data.NullableDoubleValue;
        }

        public override bool CanBeAppliedTo(ICommandPositionRow row)
        {
            if (row == null) throw new System.ArgumentNullException("row");
            return row.PositionRowType == PositionRowType.Injection && row.InjectNumber == _injectionNumber;
        }
    }
}
