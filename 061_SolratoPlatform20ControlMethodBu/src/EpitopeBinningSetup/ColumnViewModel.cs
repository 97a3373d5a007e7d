/*
 * Describes one grid column: its name, its type, whether the user defined it and whether it is
 * enabled.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EpitopeBinningSetup
{
    public class ColumnViewModel : PropertyChangedNotifier
    {
        public string Name { get; set; }
        public ColumnType ColumnType { get;  }
        public bool IsUserDefined { get;  }
        /// <summary>
        /// The constructor does not set this, so every new column starts disabled.
        /// </summary>
        public bool IsEnabled { get; set; }

        public ColumnViewModel(string  name, ColumnType columnType, bool isUserDefined)
        {
            Name = name;
            ColumnType = columnType;
            IsUserDefined = isUserDefined;
        }
    }
}
