/*
 * Groups positive control data by run, flow channel, flow cell, sensorgram type and solution. It
 * then builds one PositiveControlGroup per group, each carrying a fit model prepared from that
 * group's values.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Factories
{
	internal sealed class PositiveControlGroupFactory : IPositiveControlGroupFactory
	{
		private PositiveControlGroupFactory() { }

		public IReadOnlyCollection<PositiveControlGroup> Create(IEnumerable<PositiveControlData> positiveControlDataCollection)
		{
			// An empty input yields an empty collection.
			return positiveControlDataCollection
				.GroupBy(p => new
				{
					p.RunId,
					p.FlowChannel,
					p.FlowCell,
					p.SensorgramType,
					p.Solution
				})
				.Select(g => new
				{
					Key = g.Key,
					Values = g.ToList()
				})
				.Select(p => new PositiveControlGroup(
					p.Key.RunId,
					p.Key.FlowChannel,
					p.Key.FlowCell,
					p.Key.SensorgramType,
					p.Key.Solution,
					CreateFitModel(p.Values))).ToList();
		}

		private static PositiveControlFitModel CreateFitModel(IReadOnlyCollection<PositiveControlData> positiveControlDataCollection)
		{
			// Cycle numbers become x values and relative responses become y values, paired index
			// by index with the concentrations, so the three arrays have equal length.
			var x = positiveControlDataCollection.Select(g => (double)g.CycleNumber).ToArray();
			var y = positiveControlDataCollection.Select(g => g.RelativeResponse).ToArray();
			var conc = positiveControlDataCollection.Select(g => g.MolarConcentration).ToArray();
			var fitModel = new PositiveControlFitModel();
			fitModel.PrepareFit(x, y, conc);

			return fitModel;
		}

		/// <summary>
		/// Because the constructor is private, this static field is the way to get the factory.
		/// </summary>
		public static IPositiveControlGroupFactory Instance = new PositiveControlGroupFactory();
	}
}
