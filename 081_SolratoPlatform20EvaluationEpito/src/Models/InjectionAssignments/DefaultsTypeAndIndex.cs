/*
 * Stores a DefaultsType with an index into the injections of that type. For None and
 * ImmobilizedLigand the index is -1 and is ignored when converted.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    internal class DefaultsTypeAndIndex
    {
        public DefaultsType DefaultsType { get; }
        public int Index { get; }

        /// <summary>
        /// This is the static object Equals on the boxed enums; it gives the same result as ==.
        /// </summary>
        public bool IsNone => Equals(DefaultsType, DefaultsType.None);
        /// <summary>
        /// Each access returns a new instance, so reference comparison against it never matches.
        /// </summary>
        public static DefaultsTypeAndIndex None => new DefaultsTypeAndIndex(DefaultsType.None, -1);

        public static DefaultsTypeAndIndex ImmobilizedLigand => new DefaultsTypeAndIndex(DefaultsType.ImmobilizedLigand, -1);

        public bool IsImmobilizedLigand => Equals(DefaultsType, DefaultsType.ImmobilizedLigand);

        /// <summary>
        /// Index is not validated; Converters.ToDefaultInjection rewrites a DualA analyte index of
        /// 1 to DualB index 0.
        /// </summary>
        public DefaultsTypeAndIndex(DefaultsType defaultsType, int index)
        {
            DefaultsType = defaultsType;
            Index = index;
        }
    }
}
