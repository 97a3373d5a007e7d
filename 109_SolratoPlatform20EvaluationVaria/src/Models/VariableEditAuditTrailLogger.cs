/*
 * Writes audit-trail entries that describe what changed between two lists of injection edits, and
 * also hands control-type edits to a ControlTypeModel for logging. LogVariablesModified is the
 * only entry point. It does nothing unless the logger reports itself active; otherwise it logs
 * control edits first, then added and deleted user-defined variables, then value modifications.
 * Value changes are found by pairing old and new edits that target the same curve, injection and
 * variable, after identical pairs are dropped. Each pair becomes a ModificationGroupingKey, so the
 * same change on several curves gives one entry per run that names all those curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    /// <summary>
    /// Log any modification done in the Variable Editor to the AuditTrailLogger
    /// </summary>
    internal class VariableEditAuditTrailLogger
    {
        #region Fields

        /// <summary>
        /// Printed in place of a null or empty value, so an entry reads "from no value to '5'"
        /// rather than "from '' to '5'".
        /// </summary>
        private const string NoVariableValue = "no value";
        private readonly IAuditTrailLogger _auditTrailLogger;
        private readonly ControlTypeModel _controlTypeModel;
        /// <summary>
        /// Passed unchanged to ControlTypeModel.LogControlEdits; nothing else in this class reads
        /// it.
        /// </summary>
        private readonly Dictionary<Guid, int> _runMap;
        /// <summary>
        /// Its EditableCurves are searched by curve key, both to get a curve's CurveOrigin and to
        /// find the matching entry in _editCurves.
        /// </summary>
        private readonly VariableEdits _edits;
        /// <summary>
        /// Searched for the single entry that contains a given editable curve; that entry supplies
        /// the InjectionEdits used for original values and for user-defined variable keys.
        /// </summary>
        private readonly IEnumerable<EditCurvesModel> _editCurves;

        #endregion

        #region Constructor

        public VariableEditAuditTrailLogger(IAuditTrailLogger auditTrailLogger, ControlTypeModel controlTypeModel, Dictionary<Guid, int> runMap, VariableEdits edits, IEnumerable<EditCurvesModel> editCurves)
        {
            _auditTrailLogger = auditTrailLogger;
            _controlTypeModel = controlTypeModel;
            _runMap = runMap;
            _edits = edits;
            _editCurves = editCurves;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// oldEdits holds the edits before the change and newEdits those after it. Neither list is
        /// modified, because the pairing works on filtered copies. The three calls below fix the
        /// order of entries in the log.
        /// </summary>
        public void LogVariablesModified(List<InjectionEditEntity> oldEdits, List<InjectionEditEntity> newEdits)
        {
            if (_auditTrailLogger.IsLoggerActive())
            {
                LogEditedControlDefinitions();
                LogAddedAndRemovedVariables(oldEdits, newEdits);
                LogVariableEdits(oldEdits, newEdits);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets a curve's unedited value for one data edit in three steps. It finds the one
        /// _editCurves entry that contains the editable curve with this key, takes that entry's
        /// InjectionEdits for the injection and sub-index, and asks it for the original value of
        /// this edit type. Single throws if no entry or more than one contains the curve. Callers
        /// turn the result into text with ToString and keep null as null.
        /// </summary>
        private object OriginalValue(IKey curveKey, InjectionDataEditEntity dataEditEntity, InjectionTypeAndIndexAndSubIndexEntity injectionTypeAndIndexAndSubIndex)
        {
            var editCurve = _editCurves.Single(c => c.Contains(EditableCurve(curveKey)));
            var injectionEdit = editCurve.InjectionEdits(new InjectionTypeAndIndexAndSubIndexModel(injectionTypeAndIndexAndSubIndex));
            var tempVariable = CreateUserDefinedVariable(dataEditEntity, injectionEdit);
            return injectionEdit.OriginalValue(dataEditEntity.VariableEditType, tempVariable);
        }

        /// <summary>
        /// Only UserDefined edits pass a variable to the original-value query. That variable
        /// carries the key of the edited variable at UserVariableIndex and an empty value of the
        /// matching kind: a null float for numeric, an empty string for text. All other edit types
        /// get null.
        /// </summary>
        private static UserDefinedVariable CreateUserDefinedVariable(InjectionDataEditEntity dataEditEntity, InjectionEdits injectionEdits)
        {
            if (dataEditEntity.VariableEditType == VariableEditType.UserDefined)
            {
                var key = injectionEdits.EditedUserDefinedVariableDataList[dataEditEntity.UserVariableIndex].Key;
                if (dataEditEntity.IsNumeric)
                {
                    return new UserDefinedVariable(key, (float?)null, false);
                }
                return new UserDefinedVariable(key, "", false);
            }
            return null;
        }

        /// <summary>
        /// Lazy iterator, so none of this runs until the result is enumerated. Each remaining new
        /// edit is paired with the first old edit for the same variable, with values ignored, or
        /// with null if none exists. A matched old edit is removed so it cannot pair twice. Old
        /// edits left over afterwards become pairs with no new edit.
        /// </summary>
        private IEnumerable<EditPair> FindEditPairs(List<InjectionEditEntity> oldEdits, List<InjectionEditEntity> newEdits)
        {
            // An edit is kept when any of its data edits is not ControlType, so edits that mix
            // ControlType with other types stay. Edits that are ControlType only are left to
            // LogEditedControlDefinitions.
            var oldVariableEdits = oldEdits.Where(e => e.InjectionDataEditEntities.Any(ie => ie.VariableEditType != VariableEditType.ControlType)).ToList(); // Remove CurveType edits
            var newVariableEdits = newEdits.Where(e => e.InjectionDataEditEntities.Any(ie => ie.VariableEditType != VariableEditType.ControlType)).ToList(); // Remove CurveType edits
            // Only these local copies are changed; the caller's lists stay as they were.
            RemoveUnchangedEdits(oldVariableEdits, newVariableEdits);

            foreach (InjectionEditEntity newEdit in newVariableEdits)
            {
                var oldEdit = oldVariableEdits.Find(e => IsSameVariable(newEdit, e));
                yield return new EditPair(newEdit, oldEdit, CurveOrigin(newEdit));
                // If nothing matched, oldEdit is null and Remove finds nothing to remove.
                oldVariableEdits.Remove(oldEdit);
            }

            // These old edits had no counterpart among the new edits, so they are edits that were
            // removed.
            foreach (var oldEdit in oldVariableEdits)
            {
                yield return new EditPair(null, oldEdit, CurveOrigin(oldEdit));
            }
        }

        /// <summary>
        /// First throws InvalidOperationException when no editable curve has this key.
        /// </summary>
        private EditableCurveDataModel EditableCurve(IKey curveKey) => _edits.EditableCurves.First(e => e.CurveKey.Equals(curveKey));

        /// <summary>
        /// One description per run, listing every curve of that run.
        /// </summary>
        private static IEnumerable<string> CombinedCurveInfos(IEnumerable<CurveOrigin> curveOrigins)
        {
            // Example: origins on runs 1, 1 and 2 give two strings. The first joins two curve
            // descriptions with ", " and the second holds one. Runs come out in the order they
            // first appear.
            return curveOrigins.GroupBy(o => o.RunNumber).Select(run => string.Join(", ", run.Select(CurveIdentifierStringProvider.SemicolonCurveInfo)));
        }

        /// <summary>
        /// The edit stores its curve key as a plain string, so it is wrapped in StringKey to
        /// compare with the curves' IKey. First throws if no curve has that key.
        /// </summary>
        private CurveOrigin CurveOrigin(InjectionEditEntity edit)
        {
            return _edits.EditableCurves.First(e => e.CurveKey.Equals(new StringKey(edit.CurveKey))).CurveOrigin;
        }

        /// <summary>
        /// A UserDefined edit is named by the key of the edited user variable at UserVariableIndex
        /// in the curve's InjectionEdits. An AddedUserDefined edit carries its own name. Any other
        /// type is named by its enum member name.
        /// </summary>
        private string VariableName(string curveKey, InjectionDataEditEntity dataEditEntity, InjectionTypeAndIndexAndSubIndexEntity injectionTypeAndIndexAndSubIndex)
        {
            switch (dataEditEntity.VariableEditType)
            {
                case VariableEditType.UserDefined:
                    var editCurve = _editCurves.Single(c => c.Contains(EditableCurve(new StringKey(curveKey))));
                    var injectionEdit = editCurve.InjectionEdits(new InjectionTypeAndIndexAndSubIndexModel(injectionTypeAndIndexAndSubIndex));
                    return injectionEdit.EditedUserDefinedVariableDataList[dataEditEntity.UserVariableIndex].Key;
                case VariableEditType.AddedUserDefined:
                    return dataEditEntity.VariableName;
                default:
                    return dataEditEntity.VariableEditType.ToString();
            }
        }

        /// <summary>
        /// For numeric edits NumericValue is a nullable float. A null value turns into an empty
        /// string, which is later printed as "no value". The conversion uses the current culture.
        /// </summary>
        private static string VariableValue(InjectionDataEditEntity dataEditEntity)
        {
            var variableValue = (dataEditEntity.IsNumeric ? dataEditEntity.NumericValue.ToString() : dataEditEntity.TextValue);
            return variableValue;
        }

        /// <summary>
        /// Decides whether two edits address the same variable, ignoring values. Curve key,
        /// injection, and each data edit's type, numeric flag, user index and name must all match,
        /// position by position. IsDuplicate adds the values to this check.
        /// </summary>
        private static bool IsSameVariable(InjectionEditEntity edit, InjectionEditEntity injectionEditEntity)
        {
            if (edit.CurveKey != injectionEditEntity.CurveKey)
            {
                return false;
            }

            if (!InjectionEntityEquals(edit.InjectionTypeAndIndexAndSubIndexAndSubIndexEntity, injectionEditEntity.InjectionTypeAndIndexAndSubIndexAndSubIndexEntity))
            {
                return false;
            }

            if (!IsSameInjectionDataEditEntities(edit.InjectionDataEditEntities, injectionEditEntity.InjectionDataEditEntities))
            {
                return false;
            }

            return true;
        }

        private static bool IsSameInjectionDataEditEntities(List<InjectionDataEditEntity> edits1, List<InjectionDataEditEntity> edits2)
        {
            // Two empty lists match. Otherwise the counts must be equal and the entries must match
            // position by position, so the same data edits in a different order count as
            // different.
            if (!edits1.Any() && !edits2.Any())
            {
                return true;
            }

            if (edits1.Count != edits2.Count)
            {
                return false;
            }

            for (var index = 0; index < edits1.Count; index++)
            {
                if (!IsSameEditVariableTypeAndIndexAndName(edits1[index], edits2[index]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Loops over a snapshot of the old list so that removing from it inside the loop is
        /// allowed. Each old edit removes at most one duplicate from the new list. So if the new
        /// list holds two copies of one old edit, one copy remains and is treated as a change.
        /// </summary>
        private static void RemoveUnchangedEdits(List<InjectionEditEntity> oldVariableEdits, List<InjectionEditEntity> newVariableEdits)
        {
            foreach (InjectionEditEntity old in new List<InjectionEditEntity>(oldVariableEdits))
            {
                var matchingEdit = newVariableEdits.FirstOrDefault(e => IsDuplicate(old, e));
                if (matchingEdit != null)
                {
                    oldVariableEdits.Remove(old);
                    newVariableEdits.Remove(matchingEdit);
                }
            }
        }

        #endregion

        #region Log edited control definitions

        /// <summary>
        /// Control-type edits are logged by the model itself, using the run map.
        /// </summary>
        private void LogEditedControlDefinitions() => _controlTypeModel.LogControlEdits(_auditTrailLogger, _runMap);

        #endregion

        #region Log added or removed variables

        /// <summary>
        /// Variables are compared as formatted strings. A variable is added when its string appears
        /// only among the new edits and deleted when it appears only among the old. Changing only
        /// the numeric or text kind therefore logs one deletion and one addition. All additions are
        /// logged before any deletions.
        /// </summary>
        private void LogAddedAndRemovedVariables(List<InjectionEditEntity> oldEdits, List<InjectionEditEntity> newEdits)
        {
            var oldUserDefined = ExtractUserDefinedVariables(oldEdits);

            var newUserDefined = ExtractUserDefinedVariables(newEdits);

            var added = newUserDefined.Where(s => !oldUserDefined.Contains(s)).ToList();
            added.ForEach(v => _auditTrailLogger.AddLogEntry($"Added variable: {v}"));

            var removed = oldUserDefined.Where(s => !newUserDefined.Contains(s)).ToList();
            removed.ForEach(v => _auditTrailLogger.AddLogEntry($"Deleted variable: {v}"));
        }

        /// <summary>
        /// Each AddedUserDefined data edit adds its string. Distinct merges the same variable added
        /// on several curves into one entry.
        /// </summary>
        private static List<string> ExtractUserDefinedVariables(List<InjectionEditEntity> edits)
        {
            var oldUserDefined = edits.SelectMany(e => e.InjectionDataEditEntities.Select(ie => new Tuple<InjectionEditEntity, InjectionDataEditEntity>(e, ie)))
                .Where(e => e.Item2.VariableEditType == VariableEditType.AddedUserDefined)
                .Select(e => ToUserDefinedVariableName(e.Item1, e.Item2))
                .Distinct().ToList();
            return oldUserDefined;
        }

        /// <summary>
        /// Example: injection index 0 with a numeric variable "Rate" gives "'&lt;display name&gt; 1
        /// - Rate' (numeric)", because the index is shown counting from 1.
        /// </summary>
        private static string ToUserDefinedVariableName(InjectionEditEntity e, InjectionDataEditEntity dataEditEntity)
        {
            var model = new InjectionTypeAndIndexModel(e.InjectionTypeAndIndexAndSubIndexAndSubIndexEntity.InjectionTypeAndIndexEntity);
            return $"'{EnumDisplayNames.ToDisplayName(model.InjectionType)} {model.Index + 1} - {dataEditEntity.VariableName}' " +
                          $"{(dataEditEntity.IsNumeric ? "(numeric)" : "(text)")}";
        }

        /// <summary>
        /// Two edits are exact duplicates when curve, injection and data edits, values included,
        /// all match. Such a pair means no change, so it is dropped before pairing.
        /// </summary>
        private static bool IsDuplicate(InjectionEditEntity a, InjectionEditEntity b)
        {
            if (a.CurveKey != b.CurveKey)
            {
                return false;
            }

            if (!InjectionEntityEquals(a.InjectionTypeAndIndexAndSubIndexAndSubIndexEntity, b.InjectionTypeAndIndexAndSubIndexAndSubIndexEntity))
            {
                return false;
            }

            return IsSameEdits(a.InjectionDataEditEntities, b.InjectionDataEditEntities);
        }

        private static bool IsSameEdits(List<InjectionDataEditEntity> a, List<InjectionDataEditEntity> b)
        {
            // The counts are checked first because Zip stops at the end of the shorter list and
            // would miss extra entries.
            return a.Count == b.Count && a.Zip(b, IsEqual).All(equal => equal);
        }

        /// <summary>
        /// Compares every value field. Two numeric values match when both are missing, or when both
        /// are present and differ by no more than float.Epsilon.
        /// </summary>
        private static bool IsEqual(InjectionDataEditEntity e1, InjectionDataEditEntity e2)
        {
            if (e1.VariableEditType != e2.VariableEditType)
            {
                return false;
            }

            if (e1.IsNumeric != e2.IsNumeric)
            {
                return false;
            }

            if (e1.NumericValue.HasValue)
            {
                if (!e2.NumericValue.HasValue)
                {
                    return false;
                }

                if (Math.Abs(e1.NumericValue.Value - e2.NumericValue.Value) > float.Epsilon)
                {
                    return false;
                }
            }
            else
            {
                if (e2.NumericValue.HasValue)
                {
                    return false;
                }
            }

            if (e1.TextValue != e2.TextValue)
            {
                return false;
            }

            if (e1.IntegerValue != e2.IntegerValue)
            {
                return false;
            }

            if (e1.UserVariableIndex != e2.UserVariableIndex)
            {
                return false;
            }

            if (e1.VariableName != e2.VariableName)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Matches a data edit's identity without its values. This lets FindEditPairs pair the old
        /// and new edit of a variable whose value changed.
        /// </summary>
        private static bool IsSameEditVariableTypeAndIndexAndName(InjectionDataEditEntity e1, InjectionDataEditEntity e2)
        {
            if (e1.VariableEditType != e2.VariableEditType)
            {
                return false;
            }

            if (e1.IsNumeric != e2.IsNumeric)
            {
                return false;
            }

            if (e1.UserVariableIndex != e2.UserVariableIndex)
            {
                return false;
            }

            if (e1.VariableName != e2.VariableName)
            {
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// All four parts must match: injection type, injection index, sub-injection index and
        /// sub-injection count.
        /// </summary>
        private static bool InjectionEntityEquals(InjectionTypeAndIndexAndSubIndexEntity entity1, InjectionTypeAndIndexAndSubIndexEntity entity2)
        {
            if (entity1.InjectionTypeAndIndexEntity.InjectionType.Equals(entity2.InjectionTypeAndIndexEntity.InjectionType) &&
                entity1.InjectionTypeAndIndexEntity.Index.Equals(entity2.InjectionTypeAndIndexEntity.Index) &&
                entity1.SubInjectionIndex.Equals(entity2.SubInjectionIndex) &&
                entity1.SubInjectionCount.Equals(entity2.SubInjectionCount))
            {
                return true;
            }
            return false;
        }

        #region Log variable edits

        /// <summary>
        /// Pairs are sorted by curve key before grouping, so the curves within each run's
        /// description appear in key order. Groups whose key is null are skipped. Each remaining
        /// distinct change is logged once per run.
        /// </summary>
        private void LogVariableEdits(List<InjectionEditEntity> oldEdits, List<InjectionEditEntity> newEdits)
        {
            var pairs = FindEditPairs(oldEdits, newEdits).OrderBy(ep => ep.CurveKey.AsString());

            // GroupBy uses ModificationGroupingKey's Equals and GetHashCode. Pairs with the same
            // inject name, variable name and both values share one group, whatever their curve.
            var modified = pairs.GroupBy(user => FindModificationGroupingKey(user)).Where(r => r.Key != null);
            foreach (var edits in modified)
            {
                foreach (var m in CombinedCurveInfos(edits.Select(m => m.CurveOrigin)))
                {
                    LogVariableModification(edits.Key.InjectName, edits.Key.VariableName, edits.Key.OriginalValue, edits.Key.NewVariableValue, m);
                }
            }
        }

        /// <summary>
        /// Values are formatted before they are compared. Null and empty both become "no value", so
        /// a change between them is not logged. Example: original "3" and new "3" both become
        /// "'3'", so no entry is written.
        /// </summary>
        private void LogVariableModification(string injectName, string variableName, string originalValue, string variableValue, string curveName)
        {
            originalValue = string.IsNullOrEmpty(originalValue) ? NoVariableValue : $"'{originalValue}'";
            variableValue = string.IsNullOrEmpty(variableValue) ? NoVariableValue : $"'{variableValue}'";
            if (!string.Equals(originalValue, variableValue, StringComparison.Ordinal))
            {
                _auditTrailLogger.AddLogEntry($"Modified variable: '{injectName} - {variableName}' from {originalValue} to {variableValue}, {curveName}");
            }
        }

        /// <summary>
        /// Only an edit's first data edit is used, because each branch returns during its loop's
        /// first pass. A new edit alone maps curve original to new value. An old edit alone maps
        /// old edited value to curve original. Both together map old value to new value. Returns
        /// null when the data edit list is empty or both edits are null.
        /// </summary>
        private ModificationGroupingKey FindModificationGroupingKey(EditPair variableEdit)
        {
            var injectName = variableEdit.InjectName;
            var newEdit = variableEdit.NewEdit;
            var oldEdit = variableEdit.OldEdit;
            if (newEdit != null && oldEdit == null)
            {
                foreach (var dataEditEntity in newEdit.InjectionDataEditEntities)
                {
                    var variableName = VariableName(newEdit.CurveKey, dataEditEntity, newEdit.InjectionTypeAndIndexAndSubIndexAndSubIndexEntity);
                    var variableValue = VariableValue(dataEditEntity);
                    var originalValue = OriginalValue(variableEdit.CurveKey, dataEditEntity, variableEdit.InjectionTypeAndIndexAndSubIndex);
                    return new ModificationGroupingKey(injectName, variableName, originalValue?.ToString(), variableValue);
                }
            }
            else if (newEdit == null && oldEdit != null)
            {
                foreach (var dataEditEntity in oldEdit.InjectionDataEditEntities)
                {
                    var variableName = VariableName(oldEdit.CurveKey, dataEditEntity, oldEdit.InjectionTypeAndIndexAndSubIndexAndSubIndexEntity);
                    var variableValue = VariableValue(dataEditEntity);
                    var originalValue = OriginalValue(variableEdit.CurveKey, dataEditEntity, variableEdit.InjectionTypeAndIndexAndSubIndex);
                    // An added user-defined variable with no original value existed only as an
                    // edit. Its removal is already logged by LogAddedAndRemovedVariables, so null
                    // drops it here.
                    var isDeletedTemporaryVariable = originalValue == null && dataEditEntity.VariableEditType == VariableEditType.AddedUserDefined;
                    return isDeletedTemporaryVariable ? null : new ModificationGroupingKey(injectName, variableName, variableValue, originalValue?.ToString());
                }
            }
            else if (newEdit != null && oldEdit != null)
            {
                foreach (var dataEditEntity in newEdit.InjectionDataEditEntities)
                {
                    var variableName = VariableName(newEdit.CurveKey, dataEditEntity, newEdit.InjectionTypeAndIndexAndSubIndexAndSubIndexEntity);
                    var newVariableValue = VariableValue(dataEditEntity);
                    // Reads the old data edit at the same position as the new one. Pairing through
                    // IsSameVariable ensures equal counts and matching entries at each position.
                    var variableValue = VariableValue(oldEdit.InjectionDataEditEntities[newEdit.InjectionDataEditEntities.IndexOf(dataEditEntity)]);
                    return new ModificationGroupingKey(injectName, variableName, variableValue, newVariableValue);
                }
            }

            return null;
        }

        /// <summary>
        /// Either side may be null: new only means the edit was added, and old only means it was
        /// removed. Shared details are read from the new edit when it exists.
        /// </summary>
        internal class EditPair
        {
            public InjectionEditEntity NewEdit { get; }
            public InjectionEditEntity OldEdit { get; }
            public CurveOrigin CurveOrigin { get; }

            private InjectionEditEntity EditForInfo => NewEdit ?? OldEdit;

            public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndex => EditForInfo.InjectionTypeAndIndexAndSubIndexAndSubIndexEntity;
            public IKey CurveKey => new StringKey(EditForInfo.CurveKey);

            public string InjectName
            {
                get
                {
                    var model = new InjectionTypeAndIndexModel(EditForInfo.InjectionTypeAndIndexAndSubIndexAndSubIndexEntity.InjectionTypeAndIndexEntity);
                    // Example: Index 2 gives "<display name> 3", because the index is shown
                    // counting from 1.
                    return $"{EnumDisplayNames.ToDisplayName(model.InjectionType)} {model.Index + 1}";
                }
            }

            public EditPair(InjectionEditEntity newEdit, InjectionEditEntity oldEdit, CurveOrigin curveOrigin)
            {
                NewEdit = newEdit;
                OldEdit = oldEdit;
                CurveOrigin = curveOrigin;
            }
        }

        /// <summary>
        /// Value equality over all four strings lets GroupBy merge identical changes that come from
        /// different curves.
        /// </summary>
        internal class ModificationGroupingKey
        {
            // New and Old have the same info, except variable value
            public string InjectName { get; }
            public string VariableName { get; }
            public string OriginalValue { get; }
            public string NewVariableValue { get; }

            internal ModificationGroupingKey(string injectName, string variableName, string originalValue, string newVariableValue)
            {
                InjectName = injectName;
                VariableName = variableName;
                OriginalValue = originalValue;
                NewVariableValue = newVariableValue;
            }

            /// <summary>
            /// Strings are compared ordinally, and two nulls count as equal.
            /// </summary>
            protected bool Equals(ModificationGroupingKey other)
            {
                return InjectName == other.InjectName && VariableName == other.VariableName && Equals(OriginalValue, other.OriginalValue) && NewVariableValue == other.NewVariableValue;
            }

            public override bool Equals(object obj)
            {
                if (obj is null)
                {
                    return false;
                }
                if (ReferenceEquals(this, obj))
                {
                    return true;
                }
                // An exact type check, so an instance of a derived type never equals this one.
                if (obj.GetType() != GetType())
                {
                    return false;
                }

                return Equals((ModificationGroupingKey)obj);
            }

            /// <summary>
            /// Combines the four string hashes, with null counting as 0, by repeatedly multiplying
            /// by 397 and XORing. unchecked lets overflow wrap instead of throwing. Keys that are
            /// Equal produce equal hashes, as GroupBy needs.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    var hashCode = (InjectName != null ? InjectName.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ (VariableName != null ? VariableName.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ (OriginalValue != null ? OriginalValue.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ (NewVariableValue != null ? NewVariableValue.GetHashCode() : 0);
                    return hashCode;
                }
            }
        }

        #endregion
    }
}
