/*
 * Result of analysing a method, with properties that can only be set from inside the class. It
 * holds syntax errors, pre-run error flags, runtime and buffer, water and reagent consumption
 * estimates, the trays the method defines, and temperature changes. The short constructor fills
 * the core values and clones each syntax error. The long constructor chains to it and adds buffer
 * position, names, temperature changes and pre-run flags. Clone builds a new instance through the
 * long constructor with cloned trays and a rebuilt TemperatureChanges. That constructor clones the
 * errors again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Interfaces
{
    public class MdlMethodData : ICloneable
    {

        public bool IsResultsGenerated { get; private set; }

        public bool IsAnyTrayPositionsUsed { get; private set; }
        public TimeSpan EstimatedRuntime { get; private set; }

        public int EstimatedBufferConsumption { get; private set; }
        public BufferPosition BufferPosition { get; private set; }
        public string BufferName { get; private set; }
        public int EstimatedWaterConsumption { get; private set; }
        public string WaterName { get; private set; }
        public int EstimatedReagentConsumption { get; private set; }
        public string ReagentName { get; private set; }

        /// <summary>
        /// True when there is at least one syntax error or any pre-run error flag other than
        /// None.
        /// </summary>
        public bool ContainsErrors
        {
            get { return Errors.Count > 0 || PrerunErrorTypes != MdlPrerunErrorTypes.None; }
        }

        /// <summary>
        /// Get-only and set only by the long constructor; instances built with the short one keep
        /// the enum's default value.
        /// </summary>
        public MdlPrerunErrorTypes PrerunErrorTypes { get; }

        public TemperatureChanges TemperatureChanges { get; private set; }
        
        /// <summary>
        /// Holds the list passed to the constructor itself, not a copy, so later changes to that
        /// list show up here.
        /// </summary>
        public IReadOnlyList<IRackTray> DefinedTrays { get; private set; }

        /// <summary>
        /// Never null: a null error list passed to the constructor yields an empty list.
        /// </summary>
        public IReadOnlyList<MdlSyntaxError> Errors { get; private set; }

        public MdlMethodData(IEnumerable<MdlSyntaxError> errorList,
                             bool isResultsGenerated,
                             bool isAnyTrayPositionsUsed,
                             TimeSpan estimatedRuntime,
                             int estimatedBufferConsumption,
                             int waterConsumption,
                             int reagentConsumption,
                             List<IRackTray> definedTrays)
        {
            // Errors go into a fresh list with each item cloned, so this instance shares neither
            // the caller's collection nor its error objects.
            var errors = new List<MdlSyntaxError>();

            if (errorList != null)
            {
                foreach (var error in errorList)
                {
                    errors.Add((MdlSyntaxError)error.Clone());
                }
            }
            Errors = errors;
            IsResultsGenerated = isResultsGenerated;
            IsAnyTrayPositionsUsed = isAnyTrayPositionsUsed;
            EstimatedRuntime = estimatedRuntime;
            EstimatedBufferConsumption = estimatedBufferConsumption;
            EstimatedWaterConsumption = waterConsumption;
            EstimatedReagentConsumption = reagentConsumption;
            // A null definedTrays is stored as null, but Clone enumerates DefinedTrays and so
            // needs it non-null.
            DefinedTrays = definedTrays;
        }

        public MdlMethodData(IEnumerable<MdlSyntaxError> errorList,
                             bool isResultsGenerated,
                             bool isAnyTrayPositionsUsed,
                             TimeSpan estimatedRuntime,
                             int estimatedBufferConsumption,
                             int waterConsumption,
                             int reagentConsumption,
                             List<IRackTray> definedTrays,
                             BufferPosition bufferPosition,
                             string bufferName,
                             string waterName,
                             string reagentName,
                             TemperatureChanges temperatureChanges,
                             MdlPrerunErrorTypes prerunErrorTypes)
            : this(errorList,
                   isResultsGenerated,
                   isAnyTrayPositionsUsed,
                   estimatedRuntime,
                   estimatedBufferConsumption,
                   waterConsumption,
                   reagentConsumption,
                   definedTrays)
        {
            // These values are only set when this overload is used; the short constructor leaves
            // them at their defaults.
            BufferPosition = bufferPosition;
            BufferName = bufferName;
            WaterName = waterName;
            ReagentName = reagentName;
            TemperatureChanges = temperatureChanges;
            PrerunErrorTypes = prerunErrorTypes;
        }

        public object Clone()
        {
            // Each tray is cloned so the copy can be changed without touching this instance's
            // trays.
            var rackTrays = new List<IRackTray>();

            foreach (IRackTray tray in DefinedTrays)
            {
                rackTrays.Add(tray.Clone());
            }

            // TemperatureChanges is rebuilt from its three values when present and stays null
            // otherwise.
            TemperatureChanges temperatureChanges = null;

            if (TemperatureChanges != null)
            {
                temperatureChanges = new TemperatureChanges(TemperatureChanges.Count, 
                                                            TemperatureChanges.TemperatureMin, 
                                                            TemperatureChanges.TemperatureMax);
            }

            // Passing Errors into the constructor clones every error again, so the copy owns its
            // own error objects.
            return new MdlMethodData(Errors,
                                     IsResultsGenerated,
                                     IsAnyTrayPositionsUsed,
                                     EstimatedRuntime,
                                     EstimatedBufferConsumption,
                                     EstimatedWaterConsumption,
                                     EstimatedReagentConsumption,
                                     rackTrays,
                                     BufferPosition,
                                     BufferName,
                                     WaterName,
                                     ReagentName,
                                     temperatureChanges,
                                     PrerunErrorTypes);
        }
    }
}
