/*
 * Holds one entry of a curve filter section: the text shown for it and whether curves matching
 * that text are kept. Equality compares both values, and Open and Save only report success.
 */
using Solrato.Platform20.Common.AssayManagement.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models
{
    public class CurveFilterSectionItemModel : ModelBase
    {
        public CurveFilterSectionItemModel(string displayName, bool isIncluded)
        {
            DisplayName = displayName;
            IsIncluded = isIncluded;
        }

        internal string DisplayName { get; set; }

        internal bool IsIncluded { get; set; }

        public override object Clone()
        {
            return new CurveFilterSectionItemModel(DisplayName, IsIncluded);
        }

        public override bool Equals(ModelBase other)
        {
            // The name comparison is case-sensitive, so entries that differ only in case are not
            // equal.
            return other is CurveFilterSectionItemModel filterModel &&
                   filterModel.IsIncluded == IsIncluded &&
                   filterModel.DisplayName.Equals(DisplayName);
        }

        public override bool Open()
        {
            return true;
        }

        public override bool Save()
        {
            return true;
        }
    }
}
