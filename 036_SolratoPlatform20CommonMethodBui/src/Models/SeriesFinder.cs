/*
 * Groups the positioning rows of one assay step into series. Rows added for the same command that
 * hold the same solutions on every used channel, but differ in concentration, dilution, first user
 * variable or molecular weight, get a shared series id. Calls must come in order:
 * BeginNewAssayStep fixes the used channels and clears candidates, AddCandidate collects rows per
 * command, and FindSeriesInAssayStep tries each identifier in list order on each command's rows.
 * Ids keep counting across steps, and a row that already has an id is not reassigned by later
 * identifiers.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class SeriesFinder : ISeriesFinder
    {
        /// <summary>
        /// One flag per channel, and only channels flagged true are compared. Before
        /// BeginNewAssayStep, _channelCount is 0, so IsCandidate rejects every row without reading
        /// this array.
        /// </summary>
        protected bool[] UsedChannelList;
        private int _channelCount;
        /// <summary>
        /// BeginNewAssayStep does not reset this counter, so ids stay unique across steps for one
        /// finder instance.
        /// </summary>
        private int _nextSeriesId = 1;
        protected readonly List<ISeriesIdentifier> SeriesIdentifiers;

        // Candidate lists per command
        private readonly Dictionary<object, List<PositioningRow>> _candidates =
            new Dictionary<object, List<PositioningRow>>();

        // Candidate lists in order of insertion
        private readonly List<List<PositioningRow>> _orderedCandidates = new List<List<PositioningRow>>();

        #region Constructors

        /// <summary>
        /// The order matters. Concentration is tried first, so a row that forms a concentration
        /// series keeps that id and series type even if it also differs in dilution or another
        /// value.
        /// </summary>
        public static SeriesFinder CreateDefault()
        {
            return new SeriesFinder(new List<ISeriesIdentifier>
            {
                new ConcentrationSeriesIdentifier(),
                new DilutionSeriesIdentifier(),
                new UserDefinedVariablesSeriesIdentifier(),
                new MolecularWeightSeriesIdentifier()
            });
        }

        public SeriesFinder(List<ISeriesIdentifier> seriesIdentifiers)
        {
            this.SeriesIdentifiers = seriesIdentifiers;
        }

        #endregion

        #region Public methods

        public void BeginNewAssayStep(IEnumerable<bool> usedChannels)
        {
            // Copied into an array so later changes to the caller's sequence do not affect this
            // step. Every row's Vials is then indexed by channel up to this length.
            UsedChannelList = usedChannels.ToArray();
            _channelCount = UsedChannelList.Length;
            // Both collections are cleared together so that _orderedCandidates always holds
            // exactly the lists stored in _candidates.
            _candidates.Clear();
            _orderedCandidates.Clear();
        }

        public void AddCandidate(object command, PositioningRow positioningRow)
        {
            // A row qualifies if, on any used channel, its vial is a candidate for any identifier.
            // Other rows are not collected, and their series fields are left untouched.
            if (!IsCandidate(positioningRow))
            {
                return;
            }

            // Rows are keyed by the command object through its Equals, so rows of one command
            // share a list. _orderedCandidates keeps the order in which commands were first seen,
            // so series ids follow that order.
            if (!_candidates.TryGetValue(command, out var candidateList))
            {
                candidateList = new List<PositioningRow>();
                _candidates[command] = candidateList;
                _orderedCandidates.Add(candidateList);
            }

            // Clears any id from an earlier run, because MatchSameSamples treats a row that has an
            // id as already placed.
            positioningRow.SeriesId = default(int?);
            positioningRow.SeriesType = default(string);

            candidateList.Add(positioningRow);
        }

        public void FindSeriesInAssayStep()
        {
            foreach (var seriesIdentifier in SeriesIdentifiers)
            {
                // Disregard commands with fewer than two candidates
                var filteredOrderedCandidates =
                    _orderedCandidates.Where(candidateList => candidateList.Count > 1).ToList();

                // The filter runs again for each identifier. List sizes do not change between
                // identifiers, so the same lists pass every time.
                if (filteredOrderedCandidates.Any() == false)
                {
                    continue;
                }

                foreach (var command in filteredOrderedCandidates)
                {
                    FindSeriesForCommand(command, seriesIdentifier);
                }
            }
        }

        #endregion

        #region Private methods

        private bool IsCandidate(PositioningRow row)
        {
            for (var i = 0; i < _channelCount; i++)
            {
                if (UsedChannelList[i])
                {
                    var vial = row.Vials[i];
                    if (SeriesIdentifiers.Any(f => f.IsCandidate(vial)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void FindSeriesForCommand(List<PositioningRow> candidateList, ISeriesIdentifier seriesIdentifier)
        {
            // Each pass takes out at most one series built around the first row and returns the
            // rows still left to try; the loop ends on null, once fewer than two rows remain.
            do
            {
                candidateList = MatchSameSamples(candidateList, seriesIdentifier);
            } while (candidateList != null);
        }

        private List<PositioningRow> MatchSameSamples(List<PositioningRow> candidateList,
            ISeriesIdentifier seriesIdentifier)
        {
            var foundSeries = false;
            var nextList = new List<PositioningRow>();
            var realCandidateList = new List<PositioningRow>();
            var potentialDoubleList = new List<PositioningRow>();
            var firstRow = candidateList[0];

            // A row already placed by an earlier identifier is dropped as the anchor, and the
            // remaining rows are retried; the result is null if it was the only row.
            if (firstRow.SeriesId.HasValue)
            {
                return candidateList.Count < 2 ? null : candidateList.GetRange(1, candidateList.Count - 1).ToList();
            }

            // Each later row is compared with the first row. Rows holding a different sample go on
            // to the next pass, where another row becomes the anchor.
            for (var i = 1; i < candidateList.Count; i++)
            {
                var currentRow = candidateList[i];
                if (currentRow.SeriesId.HasValue)
                {
                    continue;
                }

                if (!IsSameSample(firstRow, currentRow))
                {
                    nextList.Add(currentRow);
                    continue;
                }

                // Example: the anchor has concentration 1, and same-sample rows have 2, 1 and 3.
                // Rows 2 and 3 are real candidates and the second 1 is a potential double, so all
                // four rows get one id.
                switch (IsSeries(firstRow, currentRow, seriesIdentifier))
                {
                    case SeriesCandidateType.RealCandidate:
                        realCandidateList.Add(currentRow);
                        foundSeries = true;
                        break;
                    case SeriesCandidateType.PotentialDouble:
                        potentialDoubleList.Add(currentRow);
                        break;
                    default:
                        nextList.Add(currentRow);
                        break;
                }
            }

            // Equal-value rows join a series only when at least one real difference exists.
            // Otherwise they go to the next pass, where they may anchor a series or join another
            // one.
            if (foundSeries)
            {
                realCandidateList.AddRange(potentialDoubleList);
                realCandidateList.Add(firstRow);
                foreach (var row in realCandidateList)
                {
                    row.SeriesId = _nextSeriesId;
                    row.SeriesType = seriesIdentifier.Name;
                }

                _nextSeriesId++;
            }
            else
            {
                nextList.AddRange(potentialDoubleList);
            }

            // The anchor is never put in nextList, so each pass shrinks the list by at least one
            // row and the loop in FindSeriesForCommand always ends.
            return nextList.Count < 2 ? null : nextList;
        }

        /// <summary>
        /// Requires equal solutions on every used channel; with no used channel, any two rows count
        /// as the same sample.
        /// </summary>
        private bool IsSameSample(PositioningRow row1, PositioningRow row2)
        {
            for (var i = 0; i < _channelCount; i++)
            {
                if (UsedChannelList[i] && !IsSameSampleInVial(row1.Vials[i], row2.Vials[i]))
                {
                    return false;
                }
            }

            return true;
        }

        internal static bool IsSameSampleInVial(PositioningVial vial1, PositioningVial vial2)
        {
            // Samples match on Solution alone; concentration and the other values are left to the
            // series identifiers.
            return vial1.Solution.Equals(vial2.Solution);
        }

        private SeriesCandidateType IsSeries(PositioningRow row1, PositioningRow row2, ISeriesIdentifier seriesIdentifier)
        {
            // One differing used channel is enough for RealCandidate and ends the scan.
            // PotentialDouble is returned only when some channel had equal values and none
            // differed, and NoCandidate when no used channel qualified.
            var foundPotentialDouble = SeriesCandidateType.NoCandidate;
            for (var i = 0; i < _channelCount; i++)
            {
                if (!UsedChannelList[i])
                {
                    continue;
                }

                var type = seriesIdentifier.IsSeriesInVial(row1.Vials[i], row2.Vials[i]);

                if (type == SeriesCandidateType.RealCandidate)
                {
                    return type;
                }

                if (type == SeriesCandidateType.PotentialDouble)
                {
                    foundPotentialDouble = type;
                }
            }

            return foundPotentialDouble;
        }

        #endregion
    }
}
