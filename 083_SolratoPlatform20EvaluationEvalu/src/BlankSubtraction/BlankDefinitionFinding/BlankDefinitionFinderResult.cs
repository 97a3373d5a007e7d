/*
 * Carries the outcome of a blank definition search: an ordered list of chosen definitions and a
 * separate list of excluded candidates met along the way. The searches in BlankDefinitionCycles
 * build one result per direction and merge them through AppendResult or
 * AppendExcludedBlankDefinitionCandidates, so the first chosen definition stays at index 0 and
 * later ones follow in append order. Callers read the first two chosen entries through
 * BlankDefinition and SecondBlankDefinition, which return null instead of throwing when too few
 * exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding
{
    public class BlankDefinitionFinderResult
    {
        #region Fields

        /// <summary>
        /// Chosen definitions in order, with index 0 as the primary result; this can be null only
        /// when the list constructor is given null.
        /// </summary>
        private readonly List<BlankDefinition> _blankDefinitions;
        private readonly List<BlankDefinition> _excludedBlankDefinitionCandidates;

        #endregion

        #region Properties

        #region BlankDefinitions

        /// <summary>
        /// Returns the backing list itself, so appends made later are visible through a reference
        /// obtained earlier.
        /// </summary>
        public IEnumerable<BlankDefinition> BlankDefinitions
        {
            get { return _blankDefinitions; }
        }

        #endregion

        #region ExcludedBlankDefinitionCandidates

        public IEnumerable<BlankDefinition> ExcludedBlankDefinitionCandidates
        {
            get { return _excludedBlankDefinitionCandidates; }
        }

        #endregion

        #region BlankDefinitionsWithExcluded

        public IEnumerable<BlankDefinition> BlankDefinitionsWithExcluded
        {
            get
            {
                // Builds a fresh list on each read, chosen definitions first and excluded
                // candidates after; chosen [A] with excluded [X, Y] gives [A, X, Y].
                var result = new List<BlankDefinition>();
                result.AddRange(BlankDefinitions);
                result.AddRange(ExcludedBlankDefinitionCandidates);
                return result;
            }
        }

        #endregion

        #region BlankDefinition

        public BlankDefinition BlankDefinition
        {
            get
            {
                // The null check covers the list constructor, which stores whatever list it is
                // given.
                if (this._blankDefinitions != null && _blankDefinitions.Count >= 1)
                {
                    return this._blankDefinitions[0];
                }
                return null;
            }
        }

        #endregion

        #region SecondBlankDefinition

        public BlankDefinition SecondBlankDefinition
        {
            get
            {
                if (this._blankDefinitions != null && _blankDefinitions.Count >= 2)
                {
                    return this._blankDefinitions[1];
                }

                return null;
            }
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Empty constructor
        /// </summary>
        public BlankDefinitionFinderResult()
        {
            this._blankDefinitions = new List<BlankDefinition>();
            this._excludedBlankDefinitionCandidates = new List<BlankDefinition>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BlankDefinitionFinderResult" /> class.
        /// </summary>
        /// <param name="blankDefinition">The blank definition.</param>
        public BlankDefinitionFinderResult(BlankDefinition blankDefinition) : this()
        {
            // A null argument gives an empty result instead of an error.
            if (blankDefinition != null)
            {
                this._blankDefinitions.Add(blankDefinition);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BlankDefinitionFinderResult" /> class.
        /// </summary>
        /// <param name="blankDefinition">The blank definition.</param>
        /// <param name="excludedBlankDefinitionCandidates"></param>
        public BlankDefinitionFinderResult(BlankDefinition blankDefinition, IEnumerable<BlankDefinition> excludedBlankDefinitionCandidates) : this()
        {
            if (blankDefinition != null)
            {
                this._blankDefinitions.Add(blankDefinition);
            }
            // Replaces the empty list set by this() with a copy of the candidates.
            this._excludedBlankDefinitionCandidates = excludedBlankDefinitionCandidates.ToList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BlankDefinitionFinderResult" /> class.
        /// </summary>
        /// <param name="blankDefinition1">The first blank definition.</param>
        /// <param name="blankDefinition2">The second blank definition.</param>
        public BlankDefinitionFinderResult(BlankDefinition blankDefinition1, BlankDefinition blankDefinition2) : this(blankDefinition1)
        {
            // this(blankDefinition1) has already run, so a null second argument throws only after
            // the first has been added.
            if(blankDefinition1 == null)
                throw new ArgumentNullException("blankDefinition1");

            if (blankDefinition2 == null)
                throw new ArgumentNullException("blankDefinition2");

            this._blankDefinitions.Add(blankDefinition2);
        }

        public BlankDefinitionFinderResult(List<BlankDefinition> blankDefinitions, IEnumerable<BlankDefinition> excludedBlankDefinitionCandidates)
        {
            // Keeps the caller's list without copying, so a later AppendResult adds to that same
            // list; the candidates, in contrast, are copied.
            this._blankDefinitions = blankDefinitions;
            this._excludedBlankDefinitionCandidates = excludedBlankDefinitionCandidates.ToList();
        }

        #endregion

        #region AppendResult

        /// <summary>
        /// Appends the result.
        /// </summary>
        /// <param name="blankDefinitionFinderResult">The blank definition finder result.</param>
        /// <exception cref="ArgumentNullException">blankDefinitionFinderResult</exception>
        public void AppendResult(BlankDefinitionFinderResult blankDefinitionFinderResult)
        {
            if (blankDefinitionFinderResult == null)
                throw new ArgumentNullException("blankDefinitionFinderResult");
            // Definitions are appended after any already held, with no duplicate check, so a match
            // found first stays at index 0 and an appended one becomes SecondBlankDefinition.
            this._blankDefinitions.AddRange(blankDefinitionFinderResult.BlankDefinitions);
            AppendExcludedBlankDefinitionCandidates(blankDefinitionFinderResult.ExcludedBlankDefinitionCandidates);
        }

        /// <summary>
        /// Appends the excluded blank definition candidates.
        /// </summary>
        /// <param name="excludedBlankDefinitionCandidates">The excluded blank definition candidates.</param>
        public void AppendExcludedBlankDefinitionCandidates(IEnumerable<BlankDefinition> excludedBlankDefinitionCandidates)
        {
            foreach (BlankDefinition blankDefinition in excludedBlankDefinitionCandidates)
            {
                // Contains uses the type's equality, so a candidate already held is skipped:
                // holding [A] and appending [A, B] leaves [A, B].
                if (!_excludedBlankDefinitionCandidates.Contains(blankDefinition))
                {
                    _excludedBlankDefinitionCandidates.Add(blankDefinition);
                }
            }
        }

        #endregion
    }
}
