/*
 * Flags that choose which values a plate layout uses: well indicator, volume, concentration,
 * dilution and bottle volumes, plus a named on/off flag for each custom variable.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class PlateLayoutVariableSettings
    {
        public PlateLayoutVariableSettings()
        {
        }

        public bool UseWellIndicator { get; set; }

        public bool UseVolume { get; set; }

        public bool UseConcentration { get; set; }

        public bool UseDilution { get; set; }

        public bool IncludeBottleVolumes { get; set; }

        /// <summary>
        /// Not set by the constructor, so it is null until assigned.
        /// </summary>
        public List<PlateLayoutCustomVariableSetting> PlateLayoutCustomVariableSettings { get; set; }
    }

    public class PlateLayoutCustomVariableSetting
    {
        public string Name { get; set; }

        public bool UseVariable { get; set; }
    }
}
