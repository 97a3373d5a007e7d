/*
 * Tracks which epitope-binning groups the selected curves belong to and exposes the boundary
 * limits and integration positions of a single selected group. UpdateAllGroups must supply the
 * full group list first, since selection by curves and lookup by key both search it. Each change
 * of selection fires the SensorgramBoundaryGroupingChanged trigger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

// ReSharper disable once CheckNamespace

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
	public class EpitopeBinningBoundaryModel
	{
		private readonly IUpdateModule _updater;

		/// <summary>
		/// Groups selected by the current curves. This is always a subset of _allGroups when it is
		/// set through the curve overload.
		/// </summary>
		private List<EpitopeBinningGroupModel> _currentGroups;
		private List<EpitopeBinningGroupModel> _allGroups;
		private readonly Func<bool> _areLinesVisible;
		private readonly IEpitopeBinningGroupKeyProvider _groupProvider;

		public EpitopeBinningBoundaryModel(IEpitopeBinningGroupKeyProvider groupProvider, IUpdateModule updater, Func<bool> areLinesVisible)
		{
			_currentGroups = new List<EpitopeBinningGroupModel>();
			_allGroups = new List<EpitopeBinningGroupModel>();
			_updater = updater;
			_areLinesVisible = areLinesVisible;
			_groupProvider = groupProvider;
		}

		/// <summary>
		/// Boundaries apply only when exactly one group is selected and the supplied callback
		/// reports lines as visible.
		/// </summary>
		public bool IsActive => _currentGroups.Count == 1 && _areLinesVisible();

		public float LowerLimit
		{
			get
			{
				var limits = _currentGroups.Select(g => g.LowerScreenLimit).ToList();
				// NaN signals that there is no single group, either because none is selected or
				// because several are.
				return limits.Count == 1 ? (float)limits.First() : Single.NaN;
			}
			set
			{
				// The setter writes to the first selected group even when several are selected,
				// and it is ignored when none is.
				EpitopeBinningGroupModel group = _currentGroups.FirstOrDefault();
				if (group != null)
				{
					group.LowerScreenLimit = value;
				}
			}
		}

		public float UpperLimit
		{
			get
			{
				var limits = _currentGroups.Select(g => g.UpperScreenLimit).ToList();
				return limits.Count == 1 ? (float)limits.First() : Single.NaN;
			}
			set
			{
				EpitopeBinningGroupModel group = _currentGroups.FirstOrDefault();
				if (group != null)
				{
					group.UpperScreenLimit = value;
				}
			}
		}

		public float LeftPosition
		{
			get
			{
				var limits = _currentGroups.Select(g => g.LeftIntegrationPos).ToList();
				return limits.Count == 1 ? limits.First() : Single.NaN;
			}
			set
			{
				EpitopeBinningGroupModel group = _currentGroups.FirstOrDefault();
				if (group != null)
				{
					group.LeftIntegrationPos = value;
				}
			}
		}

		public float RightPosition
		{
			get
			{
				var limits = _currentGroups.Select(g => g.RightIntegrationPos).ToList();
				return limits.Count == 1 ? limits.First() : Single.NaN;
			}
			set
			{
				EpitopeBinningGroupModel group = _currentGroups.FirstOrDefault();
				if (group != null)
				{
					group.RightIntegrationPos = value;
				}
			}
		}

		internal void UpdateGroups(IEnumerable<EpitopeBinningGroupModel> groups)
		{
			// The sequence is copied into a list so a deferred query is evaluated once. The
			// updater may be null.
			_currentGroups = groups.ToList();
			_updater?.Trigger(UpdateTriggers.SensorgramBoundaryGroupingChanged);
		}
		
		public void UpdateAllGroups(List<EpitopeBinningGroupModel> groups)
		{
			// Horizontal limits are computed for every group before the list is stored. The
			// caller's list is kept by reference.
			groups.ForEach(g => g.SetHorizontalLimits());
			_allGroups = groups;
		}

		public EpitopeBinningGroupModel GetGroup(string groupKey)
		{
			// Returns null when no group has the key.
			return _allGroups.FirstOrDefault(g => g.GroupId.Equals(groupKey));
		}

		private IEnumerable<EpitopeBinningGroupModel> SelectedGroups(IEnumerable<ICurveModel> curves)
		{
			// Distinct removes duplicates when several curves map to the same group, so each group
			// is matched once.
			var uniqueGroupKeys = curves.Select(c => _groupProvider.GetGroupKey(c.CurveKey)).Distinct();
			return _allGroups.Where(g => uniqueGroupKeys.Contains(g.GroupId));
		}

		public void UpdateGroups(IEnumerable<ICurveModel> curves)
		{
			UpdateGroups(SelectedGroups(curves));
		}

		public void UpdateAfterNormalizeChanged(IEnumerable<ICurveGroupModel> curveGroups)
		{
			foreach (var group in curveGroups)
			{
				// Groups with no curves are skipped. For the rest, First throws if the key is
				// missing from _allGroups.
				var unit = group.AllCurves.FirstOrDefault();
				if (unit != null)
				{
					var grp = _allGroups.First(g => g.GroupId.Equals(group.GroupKey));
					grp.SetHorizontalLimits();
				}
			}
		}
	}
}
