/*
 * Pairs a RelativePosition enum value with a label and a flag that tells cycle-relative choices
 * apart from injection-relative ones. The public constructor always makes an injection-relative
 * entry with the plain label. The AfterCycleStart and BeforeCycleEnd factories reuse the
 * AfterStart and BeforeEnd values but set the cycle flag and take the cycle wording. So two
 * entries can share a Value and differ only by IsRelativeToCycle and their label.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels
{
    public class RelativePositionViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Fixed English labels, built once into the static DisplayNames table; a RelativePosition
        /// missing here makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<RelativePosition, string> CreateNames()
        {
            var names = new Dictionary<RelativePosition, string>();
            names[RelativePosition.AfterStart] = "After start";
            names[RelativePosition.BeforeStart] = "Before start";
            names[RelativePosition.AfterEnd] = "After end";
            names[RelativePosition.BeforeEnd] = "Before end";
            names[RelativePosition.AfterDissociationEnd] = "After dissociation end";
            names[RelativePosition.BeforeDissociationEnd] = "Before dissociation end";
            return names;
        }

        public RelativePosition Value { get; private set; }
        public string DisplayName { get; private set; }
        public bool IsRelativeToCycle { get; private set; }

        /// <summary>
        /// Always builds a non-cycle entry with the plain table label.
        /// </summary>
        public RelativePositionViewModel(RelativePosition type) : this(type, DisplayNameForType(type), false)
        {
        }

        private RelativePositionViewModel(RelativePosition type, string name, bool relativeToCycle)
        {
            Value = type;
            DisplayName = name;
            IsRelativeToCycle = relativeToCycle;
        }

        /// <summary>
        /// Cycle-relative entries are excluded, so only the two dissociation-end values of an
        /// injection-relative entry count.
        /// </summary>
        public bool IsRelativeToDissociationEnd
        {
            get { return !IsRelativeToCycle && (Equals(Value, RelativePosition.BeforeDissociationEnd) || Equals(Value, RelativePosition.AfterDissociationEnd)); }
        }

        public static RelativePositionViewModel AfterCycleStart()
        {
            return new RelativePositionViewModel(RelativePosition.AfterStart,
                DisplayNameForType(RelativePosition.AfterStart, InjectionDataModelType.None), true);
        }

        public static RelativePositionViewModel BeforeCycleEnd()
        {
            return new RelativePositionViewModel(RelativePosition.BeforeEnd,
                DisplayNameForType(RelativePosition.BeforeEnd, InjectionDataModelType.None), true);
        }

        private static string DisplayNameForType(RelativePosition type)
        {
            return DisplayNames[type];
        }

        /// <summary>
        /// The cycle wording applies only when there is no injection and the value is BeforeEnd or
        /// AfterStart: (BeforeEnd, None) gives "Before cycle end", while BeforeEnd with any other
        /// injection type gives "Before end" from the table.
        /// </summary>
        public static string DisplayNameForType(RelativePosition type, InjectionDataModelType injection)
        {
            if (injection == InjectionDataModelType.None)
            {
                if (type == RelativePosition.BeforeEnd)
                    return "Before cycle end";
                if (type == RelativePosition.AfterStart)
                    return "After cycle start";
            }
            return DisplayNames[type];
        }

        /// <summary>
        /// This field has the only static initializer, so it is filled before any instance or
        /// factory call reads it.
        /// </summary>
        private static readonly Dictionary<RelativePosition, string> DisplayNames = CreateNames();
    }
}
