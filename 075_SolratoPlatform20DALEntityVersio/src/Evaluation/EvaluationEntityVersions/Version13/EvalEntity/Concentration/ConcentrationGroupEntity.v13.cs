/*
 * Gathers one concentration group's data under its GroupKey: calibration curves, channel
 * normalizations, sample and control sample points, and calibration trends with their curves.
 * Sample and control points both use PointEntity.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
{
	using System;
	using System.Collections.Generic;

	public class ConcentrationGroupEntity
	{
		public string GroupKey { get; set; }

		public List<CalibrationCurveEntity> CalibrationCurves { get; set; }

		public List<ChannelNormalizationEntity> ChannelNormalizations { get; set; }
		
		public List<PointEntity> SamplePoints { get; set; }

		public List<PointEntity> ControlSamplePoints { get; set; }

		public List<CalibrationTrendEntity> CalibrationTrends { get; set; }

		public List<CalibrationTrendCurveEntity> CalibrationTrendCurves { get; set; }
	}
}
