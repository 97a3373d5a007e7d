/*
 * Builds one channel normalization model per cumulative cycle, in ascending cycle order, from the
 * given points. A cycle is used only if at least one of its points is included. When it is used,
 * every point of that cycle adds itself to the entity, excluded points as well.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using PointEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration.PointEntity;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories
{
	public static class ChannelNormalizationFactory
	{
		public static IReadOnlyCollection<ChannelNormalizationModel> Create(IReadOnlyCollection<PointModel> channelNormalizationPoints)
		{
			// ToArray runs the lazy iterator once, so every caller gets the same models.
			return Iterator(channelNormalizationPoints).ToArray();
		}

		private static IEnumerable<ChannelNormalizationModel> Iterator(IEnumerable<PointModel> channelNormalizationPoints)
		{
			foreach (var channelNormalizationPointsByCycle in channelNormalizationPoints
						 .GroupBy(p => p.CumulativeCycleNumber)
						 .OrderBy(g => g.Key))
			{
				var points = channelNormalizationPointsByCycle.ToArray();

				// A cycle whose points are all excluded produces no model at all.
				if (points.Any(p => p.Included))
				{
					var entity = ChannelNormalizationModel.CreateDefaultEntity();

					foreach (var point in points)
					{
						point.AddTo(entity.ChannelNormalizationPoints);
					}

					yield return new ChannelNormalizationModel(entity, points);
				}
			}
		}
	}
}
