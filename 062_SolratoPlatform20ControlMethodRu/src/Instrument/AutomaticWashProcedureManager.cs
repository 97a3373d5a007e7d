/*
 * Holds one wash procedure per WashProcedureId in a fixed array and forwards settings and resets
 * to them. MethPrep and MethEnd get separate analyze and tools defaults and missing-file codes.
 * AprgPrep and AprgEnd share one default file and one code for both kinds of method.
 */
namespace Solrato.Platform20.Control.MethodRun.Instrument
{
    class AutomaticWashProcedureManager
    {
        AutomaticWashProcedure[] _washProcedureList;

		public AutomaticWashProcedureManager()
        {
            // The array is indexed by the enum's integer value, so every id used must map to 0
            // through 3 or indexing throws IndexOutOfRangeException.
            _washProcedureList = new AutomaticWashProcedure[4];

			_washProcedureList[(int)WashProcedureId.MethPrep] = new AutomaticWashProcedure("MethPrep.seq", "IAMPrep.seq"
				, MethodRunExitCode.MethPrepIsMissing, MethodRunExitCode.IamPrepIsMissing,  MethodRunExitCode.CustomMethPrepIsMissing);
            _washProcedureList[(int)WashProcedureId.MethEnd] = new AutomaticWashProcedure("MethEnd.seq", "IAMEnd.seq"
                , MethodRunExitCode.MethEndIsMissing, MethodRunExitCode.IamEndIsMissing, MethodRunExitCode.CustomMethEndIsMissing);
			_washProcedureList[(int)WashProcedureId.AprgPrep] = new AutomaticWashProcedure("APrgPrep.seq"
                , MethodRunExitCode.AProgPrepIsMissing, MethodRunExitCode.CustomAProgPrepIsMissing);
			_washProcedureList[(int)WashProcedureId.AprgEnd] = new AutomaticWashProcedure("APrgEnd.seq"
                , MethodRunExitCode.AProgEndIsMissing, MethodRunExitCode.CustomAProgEndIsMissing);            
        }

        public AutomaticWashProcedure GetWashProcedure(WashProcedureId id)
        {
            return _washProcedureList[(int)id];
        }

        public AutomaticWashProcedure this[WashProcedureId id]
        {
            get 
            {
                return GetWashProcedure(id);
            }
        }
                
        /// <summary>
        /// Changes only the procedure the setting names. The others keep their state.
        /// </summary>
        public void Set(AutomaticWashProcedureSetting setting)
        {
            GetWashProcedure(setting.WashProcedureId).Set(setting);
        }

        /// <summary>
        /// Restores every procedure to enabled with no custom sequence.
        /// </summary>
        public void Reset()
        {
            foreach (var entry in _washProcedureList)
            {
                entry.Reset();
            }
        }
                
    }
}
