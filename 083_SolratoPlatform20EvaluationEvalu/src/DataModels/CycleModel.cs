/*
 * A cycle within a run, holding the step, key, temperature and lock flag, with run id and run
 * number read through the wrapped run. Equality and hashing use only RunId and CycleNumber, so two
 * instances with different keys, steps or temperatures still match as dictionary keys or in sets.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class CycleModel
    {
        #region Constructor / Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="CycleModel"/> class
        /// </summary>
        internal CycleModel(IStepDataModel step, RunDataModel run, short cycleNumber, string cycleKey, float? temperature, bool isLocked)
        {
            CycleNumber = cycleNumber;
            CycleKey = cycleKey;
            Step = step;
            _run = run;
            Temperature = temperature;
            IsLocked = isLocked;
        }

        #endregion

        #region Properties
        public string CycleKey { get; set; }

        public Guid RunId => _run.RunId;

        public short CycleNumber { get; }

        public IStepDataModel Step { get; set; }

		public float? Temperature { get; }

		public int RunNumber => _run.RunNumber;
        public bool IsLocked { get; }

        #endregion

        #region Methods
		public override bool Equals(object obj) {
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;

			var other = (CycleModel)obj;

			return RunId.Equals(other.RunId) && CycleNumber == other.CycleNumber;
		}

		public override int GetHashCode() {
			unchecked {
				// unchecked lets the multiply wrap instead of throwing; with run hash h and cycle
				// 3 the result is (h * 397) ^ 3.
				return (RunId.GetHashCode() * 397) ^ CycleNumber.GetHashCode();
			}
		}
		#endregion

		#region Instance Variables

		private readonly RunDataModel _run;
        #endregion
    }
}
