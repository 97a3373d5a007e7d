using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MachineLearning
{
	/// <summary>
	/// Machine learning settings; defaults describe a switched-off state.
	/// </summary>
	public class MachineLearningSettingsEntity
	{
		/// <summary>
		/// Default constructor for a non-activated machine learning. The constructor cannot copy arguments, but
		/// this can be done for all properties afterwards..
		/// </summary>
		public MachineLearningSettingsEntity()
		{
			UseMachineLearning = false;
			// -1 marks that no model version is set.
			ModelVersion = -1;
			TrainAllowed = false;
			UserClassificationDataChanged = false;
		}

		public bool UseMachineLearning
		{ get; set; }

		public int ModelVersion
		{ get; set; }

		public Guid PredictionModelId
		{ get; set; }

		public string PredictionModelName
		{ get; set; }

		public bool TrainAllowed
		{ get; set; }

		public bool UserClassificationDataChanged
		{ get; set; }
	}
}
