using System;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
	/// <summary>
	/// A cycle within a run; most run-level values are read through Run, which must not be null.
	/// </summary>
	public class CycleDataModel : IConcentrationTypeModel
	{
		#region StepPurposeDataModelType

		public enum StepPurposeDataModelType
		{
			None = 0,
			Startup = 1,
			Analysis = 2,
			SolventCorrection = 3,
			RmaxControl = 4,
			ChannelNormalization = 5,
			Conditioning = 6,
			General = 7,
			Immobilization = 8,
			Calibration = 9,
		}

		#endregion

		public CycleDataModel(RunDataModel run, IStepDataModel step, short cycleNumber, float? temperature, bool isLocked)
		{
			if (run == null)
				throw new ArgumentNullException(nameof(run));

			Run = run;
			Step = step;
			CycleNumber = cycleNumber;
			Temperature = temperature;
			IsLocked = isLocked;
		}

		/// <summary>
		/// Gets the cycle unique key.
		/// </summary>
		public string CycleKey => string.Format(NumberFormatInfo.InvariantInfo, "{0}:{1}", RunId, CycleNumber);

		/// <summary>
		/// The run this cycle belongs to
		/// </summary>
		public RunDataModel Run { get; private set; }

		public PublishedVersionModel PublishedVersionModel => Run.PublishedVersionModel;

		/// <summary>
		/// The step that characterizes this cycle
		/// </summary>
		public IStepDataModel Step { get; private set; }

		public Guid RunId => Run.RunId;

		public int RunNumber => Run.RunNumber;

		public bool IsSingleRun => Run.IsSingleRun;

		public RunMetadataModel RunMetadataModel => Run.RunMetadataModel;

		public Guid ChipId => Run.ChipId;

		/// <summary>The 1-based index of this cycle within the run.</summary>
		public short CycleNumber { get; private set; }

		/// <summary>
		///     Cumulative cycle number counted from the start of the experiment
		/// </summary>
		public int CumulativeCycleNumber => Run.CumulativeStartCycleNumber + CycleNumber - 1;

		/// <summary>
		/// Store the instrument temperature at start of this cycle
		/// </summary>
		public float? Temperature { get; private set; }

		public ConcentrationUnitDataModelType ConcentrationUnit => Run.ConcentrationUnit;

		public bool IsLocked { get; }
	}
}
