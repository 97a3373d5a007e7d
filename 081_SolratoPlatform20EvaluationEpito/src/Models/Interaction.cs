/*
 * Describes the outcome for one ordered pair of antibodies: its blocking response, the key of its
 * curve and optional markers, all fixed at construction.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public class Interaction
    {
        public Interaction(InteractionIdentifier identifier, EpitopeBinningBlockResponse blocking, IKey curveKey)
            : this(identifier, blocking, curveKey, null)
        { }

        public Interaction(InteractionIdentifier identifier, EpitopeBinningBlockResponse blocking, IKey curveKey, Markers markers)
        {
            InteractionIdentifier = identifier;
            Blocking = blocking;
            CurveKey = curveKey;
            Markers = markers;

            // Only a NoData interaction may lack a curve key; any other blocking response with a
            // null key throws ArgumentNullException, which lets placeholder interactions for
            // missing pairs exist.
            if (Blocking != EpitopeBinningBlockResponse.NoData && CurveKey == null)
            {
                throw new ArgumentNullException(nameof(curveKey));
            }
        }

        public InteractionIdentifier InteractionIdentifier { get; }

        public AntibodyIdentifier First => InteractionIdentifier.First;

        public AntibodyIdentifier Second => InteractionIdentifier.Second;

        public EpitopeBinningBlockResponse Blocking { get; }

        public IKey CurveKey { get; }
        public Markers Markers { get; }

        /// <summary>
        /// Markers are ignored, and CurveKey is compared with == on an interface type, which is
        /// reference equality: two different key objects never match.
        /// </summary>
        public static bool Equals(Interaction a, Interaction b)
        {
            return a.InteractionIdentifier == b.InteractionIdentifier
                   && a.Blocking == b.Blocking
                   && a.CurveKey == b.CurveKey;
        }
    }
}
