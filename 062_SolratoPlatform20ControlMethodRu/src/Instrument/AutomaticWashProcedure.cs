/*
 * Builds the instrument command that runs a wash sequence file, and picks the exit code to report
 * when that file is missing. Both GetInstrumentCommand and GetMissingFileError choose in the same
 * order: a non-blank CustomSequence wins, then the analyze default for analyze methods, then the
 * tools default. Set copies Enabled and CustomSequence from a setting, and Reset restores enabled
 * with no custom sequence. Only the command honours Enabled.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun.Instrument
{
    class AutomaticWashProcedure
    {
		/// <summary>
		/// Default sequence file names: the analyze one serves analyze methods and the tools one
		/// serves every other method, unless CustomSequence is set.
		/// </summary>
		private string _defaultAnalyzeMethodSequence;
		private string _defaultToolsMethodSequence;
        /// <summary>
        /// Exit codes returned by GetMissingFileError, chosen by the same custom, analyze, tools
        /// rule as the sequence name.
        /// </summary>
        private MethodRunExitCode _analyzeMissingError;
        private MethodRunExitCode _toolsMissingError;
        private MethodRunExitCode _customMissingError;
        public string CustomSequence { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// Uses one default sequence and one missing-file code for both analyze and tools methods.
        /// </summary>
        public AutomaticWashProcedure(string defaultSequence, MethodRunExitCode defaultMissingError, MethodRunExitCode customMissingError)
            : this(defaultSequence, defaultSequence, defaultMissingError, defaultMissingError, customMissingError)
        {}

        public AutomaticWashProcedure(string defaultAnalyzeMethodSequence, string defaultToolsMethodSequence, MethodRunExitCode analyzeMissingError, MethodRunExitCode toolMissingError, MethodRunExitCode customMissingError)
        {
            _defaultAnalyzeMethodSequence = defaultAnalyzeMethodSequence;
            _defaultToolsMethodSequence = defaultToolsMethodSequence;			
            _analyzeMissingError = analyzeMissingError;
            _toolsMissingError = toolMissingError;
            _customMissingError = customMissingError;
            Enabled = true;
            CustomSequence = null;
        }

        public void Set(AutomaticWashProcedureSetting setting)
        {
            Enabled = setting.Enabled;
            CustomSequence = setting.CustomSequence;
        }

        public void Reset()
        {
            Enabled = true;
            CustomSequence = null;
        }

        public string GetInstrumentCommand(bool isAnalyzeMethod)
        {
            // A disabled procedure yields an empty command rather than null.
            if (!Enabled) { return ""; }
			string seqToUse = _defaultToolsMethodSequence;   
            // A blank or whitespace-only custom name counts as unset. Example: CustomSequence
            // "X.seq" gives "sequence -q X.seq" for either kind of method, and with none set an
            // analyze method gets its analyze default.
            if (!String.IsNullOrWhiteSpace(CustomSequence))
            {
                seqToUse = CustomSequence;
            }             
            else if (isAnalyzeMethod)
            {
                seqToUse = _defaultAnalyzeMethodSequence;
            }
            return String.Format(CultureInfo.InvariantCulture, "sequence -q {0}", seqToUse);
        }

        public MethodRunExitCode GetMissingFileError(bool isAnalyzeMethod)
        {            
            // Enabled is not checked here, so a disabled procedure still returns an error code.
            if (!String.IsNullOrWhiteSpace(CustomSequence))
            {
                return _customMissingError;
            }
            if(isAnalyzeMethod)
            {
                return _analyzeMissingError;
            }
			return _toolsMissingError;
        }
    }
}
