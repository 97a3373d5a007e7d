/*
 * Tracks which curves are subtracted from one curve and mirrors them as parent links in a shared
 * ICurveRelationships store. SubtractionCurveRelationships adds its relationship record on the
 * first SetSubtractionCurves call, replaces that record's parents on every call, and removes it in
 * ClearSubtractionCurves. SubtractionCurveSet holds the candidate curves, hides excluded ones from
 * SubtractionCurves, and joins the remaining keys into a string ordered by cycle number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public class SubtractionCurveRelationships
    {
        public SubtractionCurveRelationships(IKey curveKey, ICurveRelationships curveRelationships)
        {
            CurveKey = curveKey;
            CurveRelationships = curveRelationships;
        }

        public IKey CurveKey { get; }

        /// <summary>
        /// Null until the first SetSubtractionCurves call and again after ClearSubtractionCurves; a
        /// non-null value means subtraction is expected.
        /// </summary>
        private CurveRelationshipModel CurveRelationshipModel { get; set; }
        
        private ICurveRelationships CurveRelationships { get; set; }

        public SubtractionCurveSet SubtractionCurveSet { get; private set; }

        /// <summary>
        /// Yields an empty list when no set has been assigned, so the checks below never see null.
        /// </summary>
        public IEnumerable<ICurveModel> SubtractionCurves => SubtractionCurveSet?.SubtractionCurves ?? new List<ICurveModel>();

        private IEnumerable<IKey> SubtractionCurveKeys => SubtractionCurves.Select(sc => sc.CurveKey);

        private bool IsSubtractionExpected => CurveRelationshipModel != null;

        /// <summary>
        /// True when a set was assigned but none of its curves are left after excluded ones are
        /// filtered out.
        /// </summary>
        public bool IsMissingSubtractionCurves => IsSubtractionExpected && !SubtractionCurveKeys.Any();

        /// <summary>
        /// True only when exactly one non-excluded curve remains and its key is this curve's key.
        /// </summary>
        public bool IsSelfSubtracted => SubtractionCurveKeys.Count() == 1 && SubtractionCurveKeys.Contains(CurveKey);

        public void SetSubtractionCurves(SubtractionCurveSet subtractionCurveSet)
        {
            if (subtractionCurveSet == null)
            {
                throw new ArgumentNullException(nameof(subtractionCurveSet));
            }

            // The relationship record is created once and reused by later calls.
            if (CurveRelationshipModel == null)
            {
                CurveRelationshipModel = CurveRelationships.AddRelationship(CurveKey);
            }

            // Clearing first makes the parents reflect only the new set; excluded curves are
            // skipped because SubtractionCurves filters them.
            CurveRelationshipModel.ClearParentCurves();
            SubtractionCurveSet = subtractionCurveSet;
            foreach (var parentCurveKey in subtractionCurveSet.SubtractionCurves.Select(pc => pc.CurveKey))
            {
                // A curve is never made its own parent; self-subtraction shows through
                // IsSelfSubtracted instead.
                if (!parentCurveKey.Equals(CurveKey))
                {
                    CurveRelationshipModel.AddParentCurve(parentCurveKey);
                }
            }
        }

        /// <summary>
        /// After removal IsSubtractionExpected is false, so IsMissingSubtractionCurves also becomes
        /// false.
        /// </summary>
        public void ClearSubtractionCurves()
        {
            if (CurveRelationshipModel != null)
            {
                CurveRelationshipModel.ClearParentCurves();
                CurveRelationships.RemoveRelationship(CurveRelationshipModel);
            }
            CurveRelationshipModel = null;
            SubtractionCurveSet = null;
        }

        /// <summary>
        /// Equality and hash depend only on CurveKey.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            var other = (SubtractionCurveRelationships)obj;
            return CurveKey.Equals(other.CurveKey);
        }

        public override int GetHashCode()
        {
            return CurveKey.GetHashCode();
        }
    }

    public class SubtractionCurveSet
    {
        private readonly IEnumerable<ICurveModel> _subtractionCurves;

        /// <summary>
        /// The filter runs on each enumeration, so a curve excluded later disappears from later
        /// reads.
        /// </summary>
        public IEnumerable<ICurveModel> SubtractionCurves => _subtractionCurves.Where(c => c.Markers.Excluded == false);

        public IEnumerable<ICurveModel> SubtractionCurvesWithExcluded => _subtractionCurves;
        
        public string Key
        {
            get
            {
                // Example: non-excluded curves with cycles 3 and 1 and keys K3 and K1 give
                // "K1;K3"; curves with equal cycle numbers keep their input order because OrderBy
                // is stable.
                return
                    string.Join(";",
                    SubtractionCurves
                        .OrderBy(c => c.CurveOrigin.CycleNumber)
                        .Select(c => c.CurveKey));
            }
        }

        /// <summary>
        /// Stores the sequence as given; a lazy sequence is re-enumerated on every read.
        /// </summary>
        public SubtractionCurveSet(IEnumerable<ICurveModel> subtractionCurves)
        {
            _subtractionCurves = subtractionCurves;
        }
    }
}
