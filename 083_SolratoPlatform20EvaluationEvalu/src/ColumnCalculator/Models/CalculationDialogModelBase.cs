using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public abstract class CalculationDialogModelBase : ICalculationDialogModel, IFormulaModel
    {
        /// <summary>
        /// There are 24 single-letter aliases, and the index maps onto them in order. The letters
        /// here define every alias that GetAlias can produce.
        /// </summary>
        private static readonly string[] ColumnAliasesArray = { "A", "B", "C", "D", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "X", "Y", "Z" };

        protected static IReadOnlyList<string> ColumnAliases
        {
            get { return ColumnAliasesArray; }
        }

        private string _formula;
        private const string DefaultUnit = "Calc. unit";
 
        public virtual int NoOfCurves
        {
            get { return 0; }
        }

        protected CalculationDialogModelBase()
        {
            Unit = DefaultUnit;
        }

        public virtual bool CheckFormulaIsOk()
        {
            return false;
        }

        public string Unit { get; set; }

        public virtual string GetSortOrderInfo()
        {
            return string.Empty;
        }

        public virtual string CalculateInsideContent
        {
            get { return string.Empty; }
        }

        public virtual  bool IsCalculateInsideChannelEnabled
        {
            get { return false; }
        }

        public virtual bool CalculateInsideChannel { get; set; }

        public virtual bool UseRowSkipping
        {
            get { return false; }
        }

        public string Formula
        {
            get { return _formula; }
            set
            {
                if (_formula == value)
                {
                    return;
                }
                _formula = value;
                // The correctness check runs only on a real change, and setting the same text
                // again does not recompute it.
                CalculateFormulaCorrectness();
            }
        }

        protected virtual void CalculateFormulaCorrectness()
        {
        }

        /// <summary>
        /// Builds letter aliases in the manner of spreadsheet column names. With 24 aliases: index
        /// 0 gives "A", 23 gives "Z", 24 gives "AA", 25 gives "AB" and 48 gives "BA". The index
        /// must be non-negative.
        /// </summary>
        public static string GetAlias(IReadOnlyList<string> columnAliases, int index)
        {
            int i = Math.DivRem(index, columnAliases.Count, out var d) - 1;
            if (i == -1)
            {
                return columnAliases[index];
            }

            return GetAlias(columnAliases, i) + columnAliases[d];
        }

        public virtual void Update()
        {
            // This assigns the field directly, bypassing the setter, so no correctness check runs
            // on reset.
            _formula = string.Empty;
            Unit = DefaultUnit;
        }
    }
}
