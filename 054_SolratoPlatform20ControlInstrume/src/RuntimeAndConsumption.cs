namespace Solrato.Platform20.Control.InstrumentManagement
{
    using System;
    using System.IO;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.Mdl;
    using Solrato.Platform20.Control.InstrumentManagement.Handlers;
    using Solrato.Platform20.Control.InstrumentManagement.Internals;
    using Runtime = Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;

    /// <summary>Resposnsible to give information about the remaining time and (on request) the consumption of methods and functions</summary>
    public class RuntimeAndConsumption : IRuntimeAndConsumption
    {
        /// <summary>Reference to the prerunner supplying the object</summary>
        readonly IMdlPrerunner _prerunner;

        /// <summary>Contains the usage data of standard methods, used to estimate the remaining time</summary>
        readonly InstrumentManagement.Handlers.UsageHandler _usageHandler;

        /// <summary>Contains the estimated standby values of the instrument</summary>
        readonly Estimates _standbyEstimates;

        #region mdl reading helper
        /// <summary>Read estimats specification from a PRE RUN FINDINGS section</summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static Estimates ReadFromText(string text)
        {
            // The text must be INI content containing the fixed section; names and temperature
            // changes are left unset.
            using (StringReader reader = new StringReader(text))
            {
                IniFileReader methodReader = new IniFileReader(new StringReader[] { reader });
                // hard code section name since no other will be possible
                const string SECTION = "IFC Standby Volumes";

                Estimates estimates = new Estimates
                {
                    BufferVolume = methodReader.FindInteger(SECTION, "BufferConsumptionPerDay"),
                    WaterVolume = methodReader.FindInteger(SECTION, "WaterConsumptionPerDay"),
                    ReagentVolume = methodReader.FindInteger(SECTION, "ReagentConsumptionPerDay")
                };
                return estimates; 
            }
        }

        /// <summary>If setup has no name its set up here</summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private static Estimates InitializeEstimateDefaults(Estimates e)
        {
            // Blank names fall back to defaults, so consumers never see an empty consumable name.
            if (string.IsNullOrWhiteSpace(e.BufferName))
            {
                e.BufferName = Runtime.EstimatesWithMetadata.DefaultBufferName;
            }

            if (string.IsNullOrWhiteSpace(e.WaterName))
            {
                e.WaterName = Runtime.EstimatesWithMetadata.DefaultWaterName;
            }

            if (string.IsNullOrWhiteSpace(e.ReagentName))
            {
                e.ReagentName = Runtime.EstimatesWithMetadata.DefaultReagentName;
            }

            if (null == e.TemperatureChanges)
            {
                // A zeroed temperature change stands in for none, so callers need no null check.
                e.TemperatureChanges = new TemperatureChanges(0, 0F, 0F);
            }

            return e;
        }
        #endregion


        /// <summary>Custructor which takes the objects for later time calculation.</summary>
        /// <param name="prerunner"></param>
        /// <param name="usageHandler"></param>
        /// <param name="standbyEstimates"></param>
        internal RuntimeAndConsumption(IMdlPrerunner prerunner, UsageHandler usageHandler, Estimates standbyEstimates)
        {
            _prerunner = prerunner;
            _usageHandler = usageHandler;
            // A copy is stored, and another is returned by StandbyEstimates, so callers cannot
            // change the stored values.
            _standbyEstimates = standbyEstimates.CreateCopy();
        }

        #region IRuntimeAndBufferProvider
        /// <summary>
        /// calculates method run time estimates such as remaining time and consumption for a specific MDL method.
        /// </summary>
        /// <param name="mdlMethod">Script code of a method to estimate</param>
        /// <param name="prerunSetup">Setup containing instrument state information at the time of the estimation</param>
        /// <returns>Estimates object</returns>
        public Estimates GetMethodEstimates(string mdlMethod, MdlPrerunSetup prerunSetup)
        {
            // get method estimates by prerunning
            MdlMethodData metadata = this._prerunner.Prerun(mdlMethod, prerunSetup);

            // create the estimates with data as provided by the prerunner
            Estimates estimates = new Estimates
            {
                Runtime = metadata.EstimatedRuntime,
                BufferVolume = metadata.EstimatedBufferConsumption,
                BufferName = metadata.BufferName,
                WaterVolume = metadata.EstimatedWaterConsumption,
                WaterName = metadata.WaterName,
                ReagentVolume = metadata.EstimatedReagentConsumption,
                ReagentName = metadata.ReagentName,
                TemperatureChanges = metadata.TemperatureChanges,};
            return estimates;
        }
        #endregion

        #region IStandByRuntimeAndBufferProvider

        /// <summary>Calculates an estimated dock time and buffer consumption for the current instrument state</summary>
        /// <returns></returns>
        public Estimates GetDockEstimates()
        {
            string activityName = Definitions.ActivityNameDock();
            // Falls back to 35 seconds when no usage time for the dock activity is recorded.
            TimeSpan runtime = this._usageHandler.GetUsageTime(activityName, new TimeSpan(0, 0, 35));

            Estimates estimates = new Estimates
            {
                Runtime = runtime,
                BufferVolume = 73000,
                WaterVolume = 73001,
                ReagentVolume = 42000
            };
            return InitializeEstimateDefaults(estimates);
        }

        /// <summary>Calculates an estimated undock time and buffer consumption for the current instrument state</summary>
        /// <returns></returns>
        public Estimates GetUndockEstimates()
        {
            // Falls back to 35 seconds when no usage time for undocking is recorded.
            TimeSpan runtime = this._usageHandler.GetUsageTime("Control.Chip.Undock", new TimeSpan(0, 0, 35));

            Estimates estimates = new Estimates
            {
                Runtime = runtime,
                BufferVolume = 7300,
                WaterVolume = 7301,
            };
            return InitializeEstimateDefaults(estimates);
        }

        /// <summary>Calculates an estimated time for setting analysis temperature</summary>
        /// <returns></returns>
        public Estimates GetSetAnalysisTemperatureEstimates()
        {
            // The integer default is passed to an overload of GetUsageTime whose unit is defined
            // there.
            TimeSpan runtime = this._usageHandler.GetUsageTime("Control.Temperature.Analysis.Set", 30);
            Estimates estimates = new Estimates
            {
                Runtime = runtime,
            };
            return InitializeEstimateDefaults(estimates);
        }

        /// <summary>Calculates an estimated time for setting tray temperature</summary>
        /// <returns></returns>
        public Estimates GetSetTrayTemperatureEstimates()
        {
            TimeSpan runtime = this._usageHandler.GetUsageTime("Control.Temperature.Tray.Set", 20);
            Estimates estimates = new Estimates
            {
                Runtime = runtime,
            };
            return InitializeEstimateDefaults(estimates);
        }

        /// <summary>Calculates an estimated time for setting current Buffer station</summary>
        /// <returns></returns>
        public Estimates GetChangeBufferPositionEstimates()
        {
            TimeSpan runtime = this._usageHandler.GetUsageTime("Control.Buffer.ChangePosition", 25);
            Estimates estimates = new Estimates
            {
                Runtime = runtime,
            };
            return InitializeEstimateDefaults(estimates);
        }

        /// <summary>Returns a copy of the instruments standby consumption</summary>
        public Estimates StandbyEstimates
        {
            get { return this._standbyEstimates.CreateCopy(); }
        }

        #endregion
    }
}
