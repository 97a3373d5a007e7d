/*
 * Groups the positioning rows of one assay step into concentration series and stamps every row of
 * a series with a shared series number. Callers start a step with BeginNewAssayStep and the
 * per-channel usage flags, feed command/row pairs through AddCandidate, and then run
 * FindConcentrationSeriesInAssayStep. Candidate lists are cleared at each step, while the series
 * counter keeps rising, so numbers stay distinct across steps of the same finder. Only used
 * channels are compared. Among one command's rows, rows with the same sample whose concentration
 * or dilution differ in some channel form a series.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class ConcentrationSeriesFinder
    {
        private int _channelCount;
        /// <summary>
        /// One flag per channel. Every row's Vials must have at least this many entries because
        /// vials are indexed by channel position.
        /// </summary>
        private bool[] _usedChannelList;
        /// <summary>
        /// Starts at 1 and is not reset by BeginNewAssayStep.
        /// </summary>
        private int _nextConcentrationSeriesId = 1;
        /// <summary>
        /// Rows are grouped per command key. The ordered list holds the same list objects, so
        /// series numbers are assigned in the order that commands first appeared.
        /// </summary>
        private readonly Dictionary<object, List<PositioningRow>> _candidates =
            new Dictionary<object, List<PositioningRow>>();
        private readonly List<List<PositioningRow>> _orderedCandidates = new List<List<PositioningRow>>();

        public void BeginNewAssayStep(IEnumerable<bool> usedChannels)
        {
            _usedChannelList = usedChannels.ToArray();
            _channelCount = _usedChannelList.Length;
            _candidates.Clear();
            _orderedCandidates.Clear();
        }

        /// <summary>
        /// A row qualifies when at least one used channel has a concentration or a dilution set. A
        /// step with no used channels accepts no rows.
        /// </summary>
        private bool IsCandidate(PositioningRow row)
        {
            for (var i = 0; i < _channelCount; ++i)
            {
                if (!_usedChannelList[i])
                {
                    continue;
                }

                var vial = row.Vials[i];
                if (vial.Concentration != null || vial.Dilution != null)
                {
                    return true;
                }
            }

            return false;
        }

        public void AddCandidate(object command, PositioningRow positioningRow)
        {
            if (!IsCandidate(positioningRow))
            {
                return;
            }

            List<PositioningRow> rows;
            // The first row for a command creates the list and registers it in both collections,
            // so later adds through the dictionary are also seen in the ordered list.
            if (!_candidates.TryGetValue(command, out rows))
            {
                rows = new List<PositioningRow>();
                _candidates[command] = rows;
                _orderedCandidates.Add(rows);
            }

            rows.Add(positioningRow);
        }

        public void FindConcentrationSeriesInAssayStep()
        {
            foreach (var candidates in _orderedCandidates)
            {
                // A single row cannot form a series, so it keeps whatever ConcentrationSeries
                // value it already had.
                if (candidates.Count <= 1)
                {
                    continue;
                }

                FindConcentrationSeriesForCommand(candidates);
            }
        }

        /// <summary>
        /// Each pass assigns at most one series, built around the current first row, and returns
        /// the rows still to check. The loop stops when fewer than two rows remain.
        /// </summary>
        private void FindConcentrationSeriesForCommand(List<PositioningRow> candidateList)
        {
            do
            {
                candidateList = MatchSameSamples(candidateList);
            } while (candidateList != null);
        }

        /// <summary>
        /// Example: rows A (1 µM), B (2 µM), C (1 µM) of one sample and D of another. With A as
        /// first, B is a real candidate, C a potential double and D remains. A, B and C then get
        /// the same series number, and null is returned because only D is left.
        /// </summary>
        private List<PositioningRow> MatchSameSamples(List<PositioningRow> candidateList)
        {
            var anyFound = false;
            var remain = new List<PositioningRow>();
            var found = new List<PositioningRow>();
            var potentialDoubles = new List<PositioningRow>();
            var first = candidateList[0];
            for (var i = 1; i < candidateList.Count; ++i)
            {
                var next = candidateList[i];
                if (IsSameSample(first, next))
                {
                    var result = IsConcentrationSeries(first, next);
                    switch (result)
                    {
                        case ConcentrationSeriesCandidateType.RealCandidate:
                            found.Add(next);
                            anyFound = true;
                            break;
                        case ConcentrationSeriesCandidateType.PotentialDouble:
                            potentialDoubles.Add(next);
                            break;
                        default:
                            remain.Add(next);
                            break;
                    }
                }

                else
                {
                    remain.Add(next);
                }
            }

            // Equal-valued rows only join a series when a differing row proves one exists;
            // otherwise they go back to be compared against another first row.
            if (anyFound)
            {
                found.AddRange(potentialDoubles);
                found.Add(first);
                foreach (var row in found)
                {
                    row.ConcentrationSeries = _nextConcentrationSeriesId;
                }

                _nextConcentrationSeriesId++;
            }
            else
            {
                remain.AddRange(potentialDoubles);
            }

            // The first row never goes into remain, so the list shrinks by at least one row each
            // pass and the loop in FindConcentrationSeriesForCommand ends.
            return remain.Count >= 2 ? remain : null;
        }

        private bool IsSameSample(PositioningRow row1, PositioningRow row2)
        {
            for (var i = 0; i < _channelCount; ++i)
            {
                if (!_usedChannelList[i])
                {
                    continue;
                }

                if (!IsSameSampleInVial(row1.Vials[i], row2.Vials[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Variables must match element by element in the same order, not just as a set.
        /// </summary>
        public static bool IsSameSampleInVial(PositioningVial vial1, PositioningVial vial2)
        {
            return vial1.Solution.Equals(vial2.Solution)
                   && vial1.MolecularWeight.Equals(vial2.MolecularWeight)
                   && vial1.Variables.SequenceEqual(vial2.Variables);
        }

        /// <summary>
        /// A real difference in any used channel decides at once. A potential double is returned
        /// only if no used channel differed and at least one had equal values.
        /// </summary>
        private ConcentrationSeriesCandidateType IsConcentrationSeries(PositioningRow row1, PositioningRow row2)
        {
            var candidateType = ConcentrationSeriesCandidateType.NoCandidate;
            for (var i = 0; i < _channelCount; ++i)
            {
                if (!_usedChannelList[i])
                {
                    continue;
                }

                var result = IsConcentrationSeriesInVial(row1.Vials[i], row2.Vials[i]);
                if (result == ConcentrationSeriesCandidateType.RealCandidate)
                {
                    return result;
                }

                if (result == ConcentrationSeriesCandidateType.PotentialDouble)
                {
                    candidateType = result;
                }
            }

            return candidateType;
        }

        /// <summary>
        /// Concentration is compared before dilution, so dilution is only consulted when
        /// concentration is not used in both vials.
        /// </summary>
        public static ConcentrationSeriesCandidateType IsConcentrationSeriesInVial(PositioningVial vial1,
            PositioningVial vial2)
        {
            if (vial1.Concentration.Used && vial1.Concentration != null &&
                vial2.Concentration.Used && vial2.Concentration != null)
            {
                return vial1.Concentration.Equals(vial2.Concentration)
                    ? ConcentrationSeriesCandidateType.PotentialDouble
                    : ConcentrationSeriesCandidateType.RealCandidate;
            }

            if (vial1.Dilution.Used && vial1.Dilution != null
                && vial2.Dilution.Used && vial2.Dilution != null)
            { 
                return vial1.Dilution.Equals(vial2.Dilution)
                    ? ConcentrationSeriesCandidateType.PotentialDouble
                    : ConcentrationSeriesCandidateType.RealCandidate;
            }

            return ConcentrationSeriesCandidateType.NoCandidate;
        }
    }
}
