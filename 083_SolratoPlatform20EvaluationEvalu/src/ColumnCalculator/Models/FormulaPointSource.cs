/*
 * A calculated column whose value for a curve comes from evaluating its formula with
 * FormulaCalculator over a table mapping variable names to other point sources. Name, formula,
 * unit and variable names live in the backing entity. The variable table and sorter are held only
 * in memory and are always taken from the caller, even when an entity is passed in.
 * CreateVariableTable builds that table by resolving the formula's unknown names against an alias
 * table. Equality and hashing use name, formula and unit only.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public class FormulaPointSource : ICurvePointSource, IFormulaColumn
    {
        /// <summary>
        /// Backing store; every property setter here writes through to it.
        /// </summary>
        public FormulaPointSourceEntity Entity
        {
            get;
        }

        #region Properties

        public string Name
        {
            get { return Entity.Name; }
            set { Entity.Name = value; }
        }

        public string Formula
        {
            get { return Entity.Formula; }
            private set { Entity.Formula = value; }
        }

        public string Unit
        {
            get { return Entity.Unit; }
            private set { Entity.Unit = value; }
        }

        public List<string> FormulaVariableNames
        {
            get { return Entity.FormulaVariableNames; }
            private set { Entity.FormulaVariableNames = value; }
        }

        public bool IsNumeric
        {
            get
            {
                return FormulaCalculator.IsFormulaNumeric(Formula);
            }
        }

        public ValueFormatType ValueFormatType
        {
            // Numeric formulas get number formatting; boolean formulas are shown as text.
            get { return IsNumeric ? ValueFormatType.FourDigitsFixedPointOrScientific : ValueFormatType.Text; }
        }

        /// <summary>
        /// Not stored in the entity. Its VariableTable keeps whatever it was created with; for the
        /// name-based constructor that is the empty default.
        /// </summary>
        public Dictionary<string, ICurvePointSource> VariablesTable
        {
            get;
        }

        /// <summary>
        /// Both constructors start it with an empty sort list. With no entries its Compare returns
        /// 0 for every pair.
        /// </summary>
        public SequentialDataGridSorterLight SorterOrder
        {
            get;
            protected set;
        }

        #endregion

        #region Constructor
        public FormulaPointSource(String name, string formula,
            string unit,
            Dictionary<string, ICurvePointSource> variablesTable,
            List<string> formulaVariableNames)
        {
            // The entity must exist first, because the property setters below write into it.
            Entity = CreateDefaultEntity();
            Name = name;
            Formula = formula;
            Unit = unit;

            VariablesTable = variablesTable;
            FormulaVariableNames = formulaVariableNames;

            SorterOrder = new SequentialDataGridSorterLight(new List<SortOrderLight>());
        }

        /// <summary>
        /// The entity is used as given, without checks; a null entity fails on the first property
        /// access.
        /// </summary>
        public FormulaPointSource(FormulaPointSourceEntity entity, Dictionary<string, ICurvePointSource> variablesTable)
        {
            this.Entity = entity;
            VariablesTable = variablesTable;
            SorterOrder = new SequentialDataGridSorterLight(new List<SortOrderLight>());
        }

        public static FormulaPointSourceEntity CreateDefaultEntity()
        {
            return new FormulaPointSourceEntity
            {
                Formula = string.Empty,
                Name = string.Empty,
                Unit = string.Empty,
                UseAllCurves = false,
                FormulaVariableNames = new List<string>(),
                SortOrder = new List<SortOrderEntity>(),
                VariableTable = new Dictionary<string, CurveSourceEntity>()
            };
        }
        #endregion

        /// <summary>
        /// Uses List.Contains, so a match goes by Equals; for formula columns that means same name,
        /// formula and unit.
        /// </summary>
        public virtual bool IsDependentOnColumns(List<ICurvePointSource> columns)
        {
            var variables = VariablesTable.Values.ToList();
            return variables.Any(columns.Contains);
        }

        /// <summary>
        /// The base class checks only the curve's own exclusion marker.
        /// </summary>
        protected virtual bool AnyDependentCurveExcluded(ICurveModel curve)
        {
            return curve.Markers.Excluded;
        }

        /// <summary>
        /// An excluded curve gives null. A new calculator is built on every call, and a null curve
        /// is passed through to each variable's source.
        /// </summary>
        public virtual object ValueFor(ICurveModel curve)
        {
            if (curve != null && AnyDependentCurveExcluded(curve))
            {
                return null;
            }
            return new FormulaCalculator(Formula, VariablesTable).ValueFor(curve);
        }

        /// <summary>
        /// No-op in the base class.
        /// </summary>
        public virtual void UpdateCurves()
        {
        }

        /// <summary>
        /// No-op in the base class.
        /// </summary>
        public virtual void UpdateAfterExcludeOrMarkersChanged(GeneralVariableType type)
        {
        }

        /// <summary>
        /// Empty in the base class; the tooltip shows it only when UseAllCurves is false.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "Method makes code clearer.")]
        public virtual String GetCalculateInsideParameterName()
        {
            return String.Empty;
        }

        /// <summary>
        /// The base getter returns true regardless of Entity.UseAllCurves. The protected setter
        /// only writes the entity, so an overriding getter decides what callers see.
        /// </summary>
        public virtual bool UseAllCurves
        {
            get
            {
                return true;
            }

            protected set
            {
                Entity.UseAllCurves = value;
            }
        }

        /// <summary>
        /// Example: formula "x + y" with an alias table holding x and y gives a table mapping x and
        /// y to their sources. A name missing from the alias table throws FormulaErrorException, as
        /// does a null or empty formula.
        /// </summary>
        public static Dictionary<string, ICurvePointSource> CreateVariableTable(string formula, Dictionary<string, ICurvePointSource> columnAliasTable, Func<Dictionary<string, ICurvePointSource>, bool> addExtraInfoFunc)
        {
            var ret = new Dictionary<string, ICurvePointSource>();
            if (String.IsNullOrEmpty(formula))
            {
                throw new FormulaErrorException("Missing formula!");
            }

            var expressionEvaluator = new ExpressionEvaluator(CultureInfo.InvariantCulture);
            var unknownsStrings = expressionEvaluator.FindUnknownFunctionsAndVariables(formula);
            // Receives the caller's alias table itself, so it can add names before the lookups
            // below. Its bool result is ignored.
            addExtraInfoFunc.Invoke(columnAliasTable);
            foreach (var variableName in unknownsStrings.Variables)
            {
                if (!columnAliasTable.Keys.Contains(variableName))
                {
                    throw new FormulaErrorException("Invalid variable in formula: " + variableName);
                }
                ret.Add(variableName, columnAliasTable[variableName]);
            }
            foreach (var functionName in unknownsStrings.Functions)
            {
                if (!columnAliasTable.Keys.Contains(functionName))
                {
                    throw new FormulaErrorException("Invalid variable in formula: " + functionName + "()");
                }
                // A name used both as a variable and as a function is added only once.
                if (!ret.ContainsKey(functionName))
                {
                    ret.Add(functionName, columnAliasTable[functionName]);
                }
            }
            return ret;
        }

        /// <summary>
        /// A callback for CreateVariableTable that adds nothing to the alias table.
        /// </summary>
        public static bool NoInfoToVariableTable(Dictionary<string, ICurvePointSource> columnAliasTable)
        {
            return true;
        }

        /// <summary>
        /// The variable table, sorter and other entity fields are ignored.
        /// </summary>
        protected bool Equals(FormulaPointSource other)
        {
            if(other == null)
            {
                return false;
            }

            return string.Equals(Name, other.Name) && string.Equals(Formula, other.Formula) && string.Equals(Unit, other.Unit);
        }

        public override bool Equals(object obj)
        {
            if(obj is null)
            {
                return false;
            }

            if(ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance with the same fields.
            if(obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FormulaPointSource) obj);
        }

        /// <summary>
        /// Built from the same three fields as Equals, so equal objects hash alike; unchecked lets
        /// the multiply overflow wrap. Name, formula and unit can be changed through the entity,
        /// which changes the hash while the object sits in a set or dictionary.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Name?.GetHashCode() ?? 0;
                hashCode = (hashCode * 397) ^ (Formula?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (Unit?.GetHashCode() ?? 0);
                return hashCode;
            }
        }
    }
}
