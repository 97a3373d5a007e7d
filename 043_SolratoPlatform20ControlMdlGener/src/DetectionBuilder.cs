/*
 * Builds a comma-separated detection string from flow cell numbers. BuildData groups reference
 * cells into runs of consecutive numbers. It pairs each used cell lying above a run and below the
 * next run with every used reference cell of that run, and puts used cells left out of any pair at
 * the front as single entries. GenerateDetection then joins the entries, falling back to the
 * method's flow cells when there are none, so BuildData must run first.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.MdlGeneration
{
    public class DetectionBuilder
    {
        private readonly List<int> _referenceFlowCells;
        private readonly IEnumerable<int> _usedFlowCells;
        private readonly List<int> _methodUseFlowCells;
        private readonly List<DetectionPair> _detectionsPairs;

        public DetectionBuilder(List<int> referenceFlowCells, IEnumerable<int> usedFlowCells, List<int> methodUseFlowCells)
        {
            _referenceFlowCells = referenceFlowCells;
            _usedFlowCells = usedFlowCells;
            _methodUseFlowCells = methodUseFlowCells;
            _detectionsPairs = new List<DetectionPair>();
        }

        /// <summary>
        /// Example: reference {2}, used {1,2,3,4} gives one run [2]; cell 2 is used, so 3 and 4
        /// pair with it and 1 stays alone, giving "1,3-2,4-2".
        /// </summary>
        public DetectionBuilder BuildData()
        {
            List<List<int>> consecutiveReferenceCells = new List<List<int>>();
            List<int> acc = new List<int>();

            foreach (int referenceFlowCell in _referenceFlowCells.OrderBy(x => x))
            {
                // Because the input is sorted, a cell extends the current run exactly when its
                // predecessor is already in it: 1,2,4 gives the runs [1,2] and [4].
                if (acc.Contains(referenceFlowCell - 1))
                {
                    acc.Add(referenceFlowCell);
                }
                else
                {
                    if (acc.Any())
                    {
                        // ToList copies the run, because acc is cleared and reused next.
                        consecutiveReferenceCells.Add(acc.ToList());
                    }

                    acc.Clear();
                    acc.Add(referenceFlowCell);
                }
            }

            if (acc.Any())
            {
                consecutiveReferenceCells.Add(acc.ToList());
            }


            if (consecutiveReferenceCells.Any())
            {
                for (int index = 0; index < consecutiveReferenceCells.Count; index++)
                {
                    List<int> localReferenceFlowCells = consecutiveReferenceCells[index];
                    List<int> nextLocalReferenceFlowCells = new List<int> { 999 }; // add a number > 4 simply to make the logic below easier
                    if (consecutiveReferenceCells.Count > index + 1)
                    {
                        nextLocalReferenceFlowCells = consecutiveReferenceCells[index + 1];
                    }

                    foreach (int localReferenceFlowCell in localReferenceFlowCells)
                    {
                        if (_usedFlowCells.Contains(localReferenceFlowCell))
                        {
                            // Only cells strictly between the largest cell of this run and the
                            // smallest cell of the next run are paired.
                            int lower = localReferenceFlowCells.Max();
                            int upper = nextLocalReferenceFlowCells.Min();

                            foreach (int i in _usedFlowCells.Where(x => x > lower && x < upper))
                            {
                                _detectionsPairs.Add(new DetectionPair(i, localReferenceFlowCell));
                            }
                        }
                    }
                }
            }

            // A used cell counts as assigned if it appears on either side of a pair. So a used
            // reference cell that got pairs is not repeated alone, while one with no used cells
            // above it is.
            List<int> unassignedUsedFlowCells = _usedFlowCells
                .Where(c => !_detectionsPairs.Select(p => p.First).Contains(c) &&
                            !_detectionsPairs.Select(p => p.Second).Contains(c))
                .ToList();
            // Inserting at index 0 puts the single cells before all pairs in the output.
            _detectionsPairs.InsertRange(0, CreateUnassignedDetectionPairs(unassignedUsedFlowCells));
            return this;
        }

        private static IEnumerable<DetectionPair> CreateUnassignedDetectionPairs(IEnumerable<int> unassignedUsedFlowCells)
        {
            return unassignedUsedFlowCells.Select(c => new DetectionPair(c, null)).ToList();
        }

        public string GenerateDetection()
        {
            string detection = string.Join(",", _detectionsPairs.Select(detectionPair => detectionPair.ToString()).ToList());
            // This is empty after BuildData only when there are no used cells, because each used
            // cell ends up either in a pair or alone.
            if (string.IsNullOrEmpty(detection))
            {
                return string.Join(",", _methodUseFlowCells);
            }

            return detection;
        }
    }
}
