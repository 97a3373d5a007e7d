/*
 * A command block is an instrument command that owns a list of child commands and its own
 * variables. Its runtime and buffer estimate is the sum of its children's estimates, and parameter
 * values are bound in order to its non-internal variables. It pins its tray index to the first one
 * checked. Saving and restoring prerun state are hooks that do nothing in this class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;

namespace Solrato.Platform20.Control.MethodRun
{
    internal class CommandBlockPrerunState
    {
        public CommandBlockPrerunState()
        {
        }
    }

    // Class access: Internal.
    // Defines a command block.
    internal class CommandBlock : InstrumentCommand
    {
        internal Variables myVariables = new Variables();
        protected List<InstrumentCommand> Commands = new List<InstrumentCommand>();
        internal RunContext myRunContext;

        /// <summary>
        /// Variables, if any that are associated with this command block
        /// </summary>
        public Variables Variables
        {
            get { return this.myVariables; }
            set { this.myVariables = value; }
        }
        /// <summary>
        /// How many curves will this command block process,
        /// [  @number 1 ]  and such
        /// </summary>
        public int CurveCount { get; internal set; }
        internal ReadOnlyCollection<InstrumentCommand> CommandList
        {
            get { return this.Commands.AsReadOnly(); }
        }

        public int? CurrentTrayIndex { get; set; }

        public CommandBlock(string commandName, string mdlLine)
            : base(commandName, mdlLine, null)
        {
            this.CurveCount = 0;
        }
        /// <summary>
        /// The first index checked becomes the block's tray, and later checks pass only for that
        /// same index, so checking 2, 2, then 3 gives true, true, false.
        /// </summary>
        internal bool IsPaletteIndexValid(int paletteIndex)
        {
            if (!this.CurrentTrayIndex.HasValue)
            {
                this.CurrentTrayIndex = paletteIndex;
                return true;
            }
            if (this.CurrentTrayIndex == paletteIndex)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Values are assigned in order to each non-internal variable, following the collection's
        /// enumeration order. Too few values returns MissingParameterValue, leaving the earlier
        /// variables already set, and extra values are ignored.
        /// </summary>
        internal MethodRunExitCode PassParameterValues(List<string> values)
        {
            int index = 0;
            foreach (Variable variable in this.myVariables)
            {
                if (!variable.IsInternalVariable)
                {
                    if (index >= values.Count)
                    {
                        return MethodRunExitCode.MissingParameterValue;
                    }
                    variable.Value = values[index];
                    index++;
                }
            }
            return MethodRunExitCode.None;
        }
        
        internal void AddCommandForTest(InstrumentCommand command)
        {
            this.Commands.Add(command);
        }

        public override RuntimeAndBuffer.Estimates EstimateRuntimeAndBufferConsumption(RuntimeAndBuffer.EstimationContext context)
        {
            // A fresh Estimates object on each call keeps repeated estimates from accumulating.
            this.RuntimeAndBufferConsumptionEstimates = new RuntimeAndBuffer.Estimates();

            foreach (InstrumentCommand instrumentCommand in this.Commands)
            {
                var commandEstimates = instrumentCommand.EstimateRuntimeAndBufferConsumption(context);
                this.RuntimeAndBufferConsumptionEstimates.Add(commandEstimates);
            }

            return this.RuntimeAndBufferConsumptionEstimates;
        }


        public string SetupTrayPositionVariable(int forTrayIndex)
        {
            // Tray numbers in the variable name are one-based, so index 0 gives
            // %(Tray1FromHotel)%; the name is returned so callers can refer to the variable.
            string result = string.Format(CultureInfo.InvariantCulture, "%(Tray{0}FromHotel)%", forTrayIndex + 1);
            this.Variables.AddIfMissing(result, true);
            return result;
        }

        // The base class doesn't need any saved state prerun; an inheriting class
        // may override these methods.

        public virtual CommandBlockPrerunState SavePrerunState()
        {
            return new CommandBlockPrerunState();
        }

        public virtual void RestorePrerunState(CommandBlockPrerunState savedState)
        {
         
        }

    }
}
