/*
 * Builds an IDespiker from the application's appSettings. Six named spike-reducer settings are
 * parsed as floats into a dictionary, and a separate boolean switch decides whether the despiker
 * is used. Entries that are missing or fail to parse are left out of the dictionary rather than
 * given defaults. The switch is false unless its value parses as true.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
   public static class DespikerConfigurationReader
   {
      public const string UseSensorgramSpikeReducerKey = "UseSensorgramSpikeReducer";

      public static IDespiker CreateDespiker()
      {
         var despikeTreshold = DespikerParameters();
         return new Despiker(despikeTreshold, UseDespiker());
      }

      private static bool UseDespiker()
      {
         // A missing or unparsable value gives false; bool.TryParse accepts "true" in any letter
         // case.
         return bool.TryParse(ConfigurationManager.AppSettings.Get(UseSensorgramSpikeReducerKey), out var result) && result;
      }

      private static Dictionary<string, float> DespikerParameters()
      {
         var allKeys = ConfigurationManager.AppSettings.AllKeys;
         var parameters = new Dictionary<string, float>();
         SetParameter("FilterLengthInSecondsForSensorgramSpikeReducer", parameters, allKeys);
         SetParameter("FilterSizeInSecondsForSensorgramSpikeReducer", parameters, allKeys);
         SetParameter("StartOffsetFromInjectInSecondsForSensorgramSpikeReducer", parameters, allKeys);
         SetParameter("HighFilterLengthInSecondsForSensorgramSpikeReducer", parameters, allKeys);
         SetParameter("HighFilterSizeInSecondsForSensorgramSpikeReducer", parameters, allKeys);
         SetParameter("HighStartOffsetFromInjectInSecondsForSensorgramSpikeReducer", parameters, allKeys);

         return parameters;
      }

      private static void SetParameter(string configSetting, Dictionary<string, float> parameters, IEnumerable<string> allKeys)
      {
         float val;
         var hasSetting = allKeys.Contains(configSetting);
         // Parsing with the invariant culture reads "0.5" the same way on any machine locale. The
         // key names are distinct, so Add never meets a duplicate.
         if (hasSetting && float.TryParse(ConfigurationManager.AppSettings.Get(configSetting), NumberStyles.Float, CultureInfo.InvariantCulture, out val))
         {
            parameters.Add(configSetting, val);
         }
      }
   }
}
