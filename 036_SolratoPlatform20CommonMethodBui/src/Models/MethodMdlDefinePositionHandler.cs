/*
 * Collects define-position rows and writes them out as DEFINE POSITIONS blocks of tab-separated
 * MDL text. Rows are grouped by their sorted, concatenated column headers, so each group becomes
 * one block with a single header line, and within a group rows are keyed by their Position value.
 * Adding a row whose group and position already exist keeps the stored values and only carries
 * over GxP locks. When building, a caret is appended to locked values only in GxP published mode.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    /// <summary>
    /// A flat list of rows, where each row is its list of cell values.
    /// </summary>
    public class DefinePositionsCollection : List<List<DefinePositionValue>>
    {
    }

    public class MethodMdlDefinePositionHandler
    {
        /// <summary>
        /// The outer key is the row's headers, sorted and concatenated. The inner key is the row's
        /// Position value, and the value is the row's cells sorted by header.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, List<DefinePositionValue>>> _positionDictionary;

        public MethodMdlDefinePositionHandler()
        {
            _positionDictionary = new Dictionary<string, Dictionary<string, List<DefinePositionValue>>>();
        }

        /// <summary>
        /// Flattens all groups into one list of rows, group by group, in the dictionaries'
        /// enumeration order.
        /// </summary>
        public DefinePositionsCollection FetchAllDefinePositionsValues()
        {
            DefinePositionsCollection definePositionValuesCollection = new DefinePositionsCollection();

            foreach (Dictionary<string, List<DefinePositionValue>> positionDictionary in _positionDictionary.Values)
            {
                definePositionValuesCollection.AddRange(positionDictionary.Values);
            }

            return definePositionValuesCollection;
        }

        /// <summary>
        /// Returns the live dictionary, so changes made by callers alter what later builds write.
        /// </summary>
        public Dictionary<string, Dictionary<string, List<DefinePositionValue>>> PositionDictionary
        {
            get
            {
                return _positionDictionary;
            }
        }

        public bool IsLockedMode { get; set; }

        public void AddPositionRow(List<string> headerList, List<DefinePositionValue> positionRowValues)
        {
            // Sorting makes the key independent of column order; for example, headers Solution,
            // Position and Conc give the key "ConcPositionSolution". An empty headerList makes
            // Aggregate throw InvalidOperationException.
            headerList = headerList.OrderBy(p => p).ToList();
            // Sorting cells by header gives each row in a group the same column order, which the
            // writer relies on because it takes the header line from the first row only.
            positionRowValues = positionRowValues.OrderBy(p => p.Header).ToList();

            string key = headerList.Aggregate((i, j) => i + j);
            // Every row needs a cell headed Position, or First throws.
            string position = positionRowValues.First(x => x.Header == MethodMdlHandlerCommands.DefinePositionPosition).Value;

            if (_positionDictionary.ContainsKey(key))
            {
                // For a duplicate position, the new values are discarded, except that a lock on
                // any new cell locks the matching stored cell; a stored lock is never cleared
                // here.
                if (_positionDictionary[key].Any(x => x.Key == position))
                {
                    foreach (DefinePositionValue positionRowValue in positionRowValues)
                    {                        
                        if (positionRowValue.GxpLocked)
                        {
                            _positionDictionary[key][position].First(x => x.Header == positionRowValue.Header).GxpLocked = true;
                        }
                    }
                }
                else
                {
                    _positionDictionary[key].Add(position, positionRowValues);
                }
            }
            else
            {
                Dictionary<string, List<DefinePositionValue>> newPositionDictionary = new Dictionary<string, List<DefinePositionValue>> { { position, positionRowValues } };
                _positionDictionary.Add(key, newPositionDictionary);
            }
        }

        public string BuildDefinePositionMdl(bool isGxpPublishedMode)
        {
            StringBuilder mdLstringDefinePositions = new StringBuilder();

            // With no rows at all, the result is just two newlines.
            mdLstringDefinePositions.Append(System.Environment.NewLine);

            foreach (Dictionary<string, List<DefinePositionValue>> positionDictionary in _positionDictionary.Values)
            {
                mdLstringDefinePositions.Append(System.Environment.NewLine);

                mdLstringDefinePositions.Append("DEFINE POSITIONS");
                mdLstringDefinePositions.Append(System.Environment.NewLine);

                // This yields the Position header text itself, written as the first column; the
                // remaining headers follow in the first row's sorted order.
                string startpositionName = positionDictionary.Values.First().First(x => x.Header == MethodMdlHandlerCommands.DefinePositionPosition).Header;
                mdLstringDefinePositions.Append(startpositionName + "\t");

                foreach (DefinePositionValue defPos in positionDictionary.Values.First())
                {
                    if (defPos.Header != MethodMdlHandlerCommands.DefinePositionPosition)
                    {
                        mdLstringDefinePositions.Append(defPos.Header + "\t");
                    }
                }

                // Each row becomes one line that starts with its Position value, and every cell is
                // followed by a tab. For example, headers Conc, Position and Solution give the
                // header line "Position\tConc\tSolution\t", and a row gives "A1\t10\tBuffer\t".
                foreach (List<DefinePositionValue> secondDictionary in positionDictionary.Values)
                {
                    mdLstringDefinePositions.Append(System.Environment.NewLine);
                    mdLstringDefinePositions.Append(secondDictionary.First(x => x.Header == MethodMdlHandlerCommands.DefinePositionPosition).Value);
                    mdLstringDefinePositions.Append("\t");

                    foreach (DefinePositionValue definePositionValue in secondDictionary)
                    {
                        if (definePositionValue.Header != MethodMdlHandlerCommands.DefinePositionPosition)
                        {
                            // A caret is added only when the cell is locked and the output is for
                            // GxP published mode; for example, a locked value 10 is written as
                            // 10^.
                            mdLstringDefinePositions.Append(definePositionValue.Value + (definePositionValue.GxpLocked & isGxpPublishedMode ? "^" : ""));
                            mdLstringDefinePositions.Append("\t");
                        }
                    }
                }

                mdLstringDefinePositions.Append(System.Environment.NewLine);
                mdLstringDefinePositions.Append("END");
            }

            mdLstringDefinePositions.Append(System.Environment.NewLine);

            return mdLstringDefinePositions.ToString();
        }
    }
}
