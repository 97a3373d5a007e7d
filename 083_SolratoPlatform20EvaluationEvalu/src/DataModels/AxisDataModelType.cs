/*
 * Bundles one collection of curve data models for X and one for Y with a flag marking a newly
 * created axis. The constructor stores the given collection references and both are exposed
 * read-only.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
	public class AxisDataModelType
	{
		public AxisDataModelType(bool isNew, ICollection<ICurveDataModel> xCurveDataModels, ICollection<ICurveDataModel> yCurveDataModels)
		{
			IsNew = isNew;
			XCurveDataModels = xCurveDataModels;
			YCurveDataModels = yCurveDataModels;
		}

		/// <summary>
		/// True when the axis was just created
		/// </summary>
		public bool IsNew { get; private set; }

		public virtual ICollection<ICurveDataModel> XCurveDataModels { get; private set; }

		public virtual ICollection<ICurveDataModel> YCurveDataModels { get; private set; }
	}
}
