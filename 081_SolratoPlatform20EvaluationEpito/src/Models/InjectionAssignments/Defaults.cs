/*
 * Holds the unresolved default setting for each of the three roles: primary antibody, secondary
 * antibody and antigen. Each setting is later turned into a DefaultInjection by
 * Converters.ToDefaultInjection.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    internal sealed class Defaults
    {
        public DefaultsTypeAndIndex PrimaryAntibody { get; }
        public DefaultsTypeAndIndex SecondaryAntibody { get; }
        public DefaultsTypeAndIndex Antigen { get; }

        /// <summary>
        /// Each access builds a new instance. Because the class does not override equality here,
        /// compare with IsNone rather than against this property.
        /// </summary>
        public static Defaults None => new Defaults(DefaultsTypeAndIndex.None, DefaultsTypeAndIndex.None, DefaultsTypeAndIndex.None);
        /// <summary>
        /// True only when all three roles are None; one set role makes it false.
        /// </summary>
        public bool IsNone => PrimaryAntibody.IsNone && SecondaryAntibody.IsNone && Antigen.IsNone;

        public Defaults(DefaultsTypeAndIndex primaryAntibody, DefaultsTypeAndIndex secondaryAntibody, DefaultsTypeAndIndex antigen)
        {
            PrimaryAntibody = primaryAntibody;
            SecondaryAntibody = secondaryAntibody;
            Antigen = antigen;
        }
    }
}
