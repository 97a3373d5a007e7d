/*
 * Supplies a run's detector reads and its detection settings. Reads come from the run object when
 * it already holds some, and from the database otherwise. The settings are read from the run's
 * EnvironmentKeyWord XML, with a fixed default whenever a value is missing or is not an integer.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Data.Service;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Dip
{
    public class DetectorReadProvider:IDetectorReadProvider
    {
        private readonly Run _run;
        private readonly string _databaseConnectionString;

        public DetectorReadProvider(Run run, string databaseConnectionString)
        {
            _run = run;
            _databaseConnectionString = databaseConnectionString;
        }
        
        public List<DetectorRead> GetDetectorReads()
        {
            // If DetectorReads is null, this empty list is returned without any database lookup.
            List< DetectorRead > reads = new List<DetectorRead>();
            if (_run.DetectorReads != null)
            {
                if (_run.DetectorReads.Count == 0)
                {
                    // An empty collection counts as not loaded, so the reads are fetched by run id
                    // through a ControlService opened and disposed within this call.
                    using (var controlService = new ControlService(_databaseConnectionString))
                    {
                        reads = controlService.GetDetectorReadsByRunId(_run.RunId);
                    }
                }
                else
                {
                    // A new list is returned, so callers can change it without altering the run's
                    // collection.
                    reads = new List<DetectorRead>(_run.DetectorReads);
                }
            }

            return reads;
        }
        
        private int GetDetectionConfig(string key, int defaultValue)
        {
            // The XML is parsed on every call, and the first element named key under any Detection
            // element is used. For example, <Env><Detection><RowMax>200</RowMax></Detection></Env>
            // with key RowMax yields "200".
            string configValue = XElement.Parse(_run.EnvironmentKeyWord).Descendants("Detection").Descendants(key).FirstOrDefault()?.Value;
            if (string.IsNullOrEmpty(configValue))
            {
                return defaultValue;
            }

            // Parsing uses invariant integer rules, so "abc" or "1.5" falls back to defaultValue.
            if (int.TryParse(configValue, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out int intValueResult))
            {
                return intValueResult;      
            }

            return defaultValue;
        }

        public int GetDetectionRowMin()
        {
            return GetDetectionConfig("RowMin", 1);
        }

        public int GetDetectionRowMax()
        {
            return GetDetectionConfig("RowMax", 252);
        }

        public int GetDetectionAdCount()
        {
            return GetDetectionConfig("AdCount", 16);
        }

        public int GetDetectionAdCutLimit()
        {
            return GetDetectionConfig("AdCutLimit", 50000);
        }
    }
}
