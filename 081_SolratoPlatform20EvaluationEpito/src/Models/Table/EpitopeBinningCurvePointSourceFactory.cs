/*
 * Builds the full set of epitope binning curve point sources offered as table columns, each wired
 * to one of three models held from construction. Create returns a new array of new source objects
 * on every call. Its fourteen entries are the same source types that the entity mapper persists as
 * column types. Heat-map extras come from CreateHeatMapSpecials and are kept separate from that
 * list.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table
{
	public class EpitopeBinningCurvePointSourceFactory
	{
		private readonly EpitopeBinningAssignableInjectionsModel _assignableInjectionsModel;
		private readonly IEpitopeBinningSensorgramModel _sensorgramModel;
		private readonly IEpitopeBinningResultsProvider _resultProvider;

		public EpitopeBinningCurvePointSourceFactory(EpitopeBinningAssignableInjectionsModel assignableInjectionsModel,
			IEpitopeBinningSensorgramModel sensorgramModel, IEpitopeBinningResultsProvider resultProvider)
		{
			_assignableInjectionsModel = assignableInjectionsModel;
			_sensorgramModel = sensorgramModel;
			_resultProvider = resultProvider;
		}

		public IReadOnlyCollection<ICurvePointSource> Create()
		{
			// The order listed here is the order returned. SubtractionCurvePointSource is the only
			// entry that takes no model.
			return new ICurvePointSource[]
			{
				new PrimaryAntibodySource(_assignableInjectionsModel),
				new SecondaryAntibodySource(_assignableInjectionsModel),
				new PrimaryAntibodyNumberSource(_resultProvider),
				new SecondaryAntibodyNumberSource(_resultProvider),
				new AntigenSource(_assignableInjectionsModel),
				new ResponseSelectedRangeSource(_sensorgramModel),
				new BlockingClassSource(_sensorgramModel),
				new BinNumberPrimaryAntibodySource(_resultProvider),
				new BinNumberSecondaryAntibodySource(_resultProvider),
				new SubtractionCurvePointSource(),
				new MolarRatioAgVsAb1Source(_assignableInjectionsModel),
				new MolarRatioAb1VsAgSource(_assignableInjectionsModel),
				new MolarRatioAb2VsAgSource(_assignableInjectionsModel),
				new MolarRatioAb2VsAb1Source(_assignableInjectionsModel),
			};
		}

		public IReadOnlyCollection<ICurvePointSource> CreateHeatMapSpecials()
		{
			// Holds a single EmptyStringSource, which is not among the column types the entity
			// mapper lists.
			return new ICurvePointSource[]
			{
				new EmptyStringSource(),
			};
		}
	}
}
