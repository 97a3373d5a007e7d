/*
 * Wraps a list of persisted range entities with one RangeModel per entry and keeps both lists in
 * step, since Add and Clear change the entity list and the model list together. Contains is true
 * when any range contains a value. The two scan methods walk a grid of x positions from one end
 * and return the first x whose shifted value x + offset lies outside every range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models
{
	public class RangeListModel
	{
		List<Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity> Entity { get; }

		readonly List<RangeModel> _ranges;

        public bool IsEmpty { get { return _ranges.Count == 0; } }
        
        public RangeListModel(List<RangeEntity> entity)
		{
		    if (entity == null)
		    {
		        throw new ArgumentNullException("entity");
		    }

		    Entity = entity;

		    _ranges = Entity.Select(e => new RangeModel(e)).ToList();
        }


		/// <summary>
		/// Steps from startX up to endX; with no ranges startX is returned without scanning, and
		/// null means every grid point is covered. Example: startX 0, step 1, endX 3, offset 0,
		/// where 0 and 1 are contained but 2 is not, returns 2.
		/// </summary>
		public float? GetFirstValidXValue(float startX, float step, float endX, float offset)
        {
			if (IsEmpty)
			{
				return startX;
			}

			for (var x = startX; x <= endX; x += step)
			{
				if (!Contains(x + offset))
				{
					return x;
				}
			}

			return null;
		}

		/// <summary>
		/// Mirror of GetFirstValidXValue that walks down from endX toward startX, so it returns the
		/// last uncovered grid x; with no ranges it returns endX.
		/// </summary>
		public float? GetLastValidXValue(float startX, float step, float endX, float offset)
        {
			if (IsEmpty)
			{
				return endX;
			}

			for (var x = endX; x >= startX; x -= step)
			{
				if (!Contains(x + offset))
				{
					return x;
				}
			}

			return null;
		}

		public bool Contains(float value)
		{
			return _ranges.Any(r => r.Contains(value));
		}

		public void Add(RangeModel range)
		{
		    if (range == null)
		    {
		        throw new ArgumentNullException("range");
		    }

		    // The range writes itself into the shared entity list before it is tracked, so the
		    // persisted list and _ranges grow together.
		    range.AddTo(Entity);
			_ranges.Add(range);
		}

		public void Clear()
		{
			Entity.Clear();
			_ranges.Clear();
		}
    }
}
