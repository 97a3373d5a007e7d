using System.ComponentModel;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness
{
    /// <summary>
    /// Converts the values of the enum <typeparamref name="T"/> to and from their names.
    /// </summary>
    public class EnumTypeConverter<T> : EnumConverter
    {
        public EnumTypeConverter() : base(typeof(T))
        {
        }
    }
}
