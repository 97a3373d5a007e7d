/*
 * Describes one selectable coloring scheme: a name plus a map from string keys to chart colors.
 * Lookups fall back to black for unknown keys. A virtual hook lets subclasses supply view models
 * to add. Two choices are equal when their runtime types and names match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy
{
    public class ColorByChoice : PropertyChangedNotifier
    {
        public string Name { get; private set; }
        public Dictionary<string, ChartColor> ColorMap { get { return _colorMap; } }
        private readonly Dictionary<string, ChartColor> _colorMap = new Dictionary<string, ChartColor>();

        public ColorByChoice(string name)
        {
            Name = name;
        }

        /// <summary>
        /// A key missing from ColorMap returns ChartColor.Black instead of throwing. A null key
        /// still throws from Dictionary.ContainsKey.
        /// </summary>
        public ChartColor GetColor(string key)
        {
            if (!ColorMap.ContainsKey(key))
            {
                return ChartColor.Black;
            }
            return ColorMap[key];
        }

        /// <summary>
        /// A plain choice contributes nothing here; ColorByGroup overrides this to collect its
        /// items' results.
        /// </summary>
        public virtual IEnumerable<ColorByChoiceViewModel> CreateColorByToAdd(IList<ColorByChoiceViewModel> targetRoots)
        {
            return Enumerable.Empty<ColorByChoiceViewModel>();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so a ColorByGroup never equals a plain
            // ColorByChoice with the same name.
            if (obj.GetType() != GetType()) return false;
            var other = (ColorByChoice)obj;
            return this.Name.Equals(other.Name);
        }

        public override int GetHashCode()
        {
            // The hash uses Name only, which keeps it consistent with Equals; a null name hashes
            // to 0.
            return Name != null ? Name.GetHashCode() : 0;
        }
    }
}
