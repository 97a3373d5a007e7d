using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.MethodBuilderPresentation.Properties;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList
{
    /// <summary>
    /// Wrapper for a column viewmodel, with an extra IsDefaultColumn flag.
    /// </summary>
    public class CycleRunListColumnChoice: PropertyChangedNotifier
    {
        /// <summary>
        /// Column viewmodel.
        /// </summary>
        public CycleRunListColumnViewModel Column { get; private set; }

        public string Name => Column.Heading;

        public string ColumnKey => Column.ColumnKey;

        public static List<CycleRunListColumnViewModel> Items => null;

        /// <summary>
        /// True of the column viewmodel is in the default column list for a particular method or other type of Host GxP item.
        /// </summary>
        public bool IsDefaultColumn { get; set; }

        public CycleRunListColumnChoice(CycleRunListColumnViewModel column)
        {
            Column = column;
        }

        /// <summary>
        /// Two choices are equal when their heading and group match, so the same command column
        /// from different lists counts as a duplicate.
        /// </summary>
        protected bool Equals(CycleRunListColumnChoice other)
        {
            return Equals(Name, other.Name) && Equals(Column.GroupName, other.Column.GroupName);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((CycleRunListColumnChoice) obj);
        }

        /// <summary>
        /// Equal choices always share a Name, so hashing on Name alone agrees with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }
}
