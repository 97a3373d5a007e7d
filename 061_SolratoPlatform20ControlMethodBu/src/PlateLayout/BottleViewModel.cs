/*
 * Holds a bottle's display values, fixed once it is constructed. The protected constructor sets
 * only the name, so subclasses supply the rest by overriding the virtual properties.
 */
using System.Globalization;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    using Solrato.Platform20.Common.Validation;

    public class BottleViewModel : ValidationBase
    {
        public string Name { get; }

        public virtual string Solution { get; }
        public virtual string Volume { get; }
        public virtual bool IsEmpty { get; }

        public BottleViewModel(string name, string solution, int volume) : this(name)
        {
            Solution = solution;
            Volume = volume.ToString(CultureInfo.CurrentCulture);
            // Zero or negative volume counts as empty: volume 0 gives Volume "0" and IsEmpty true.
            IsEmpty = volume <= 0;
        }

        protected BottleViewModel(string name)
        {
            Name = name;
        }
    }
}
