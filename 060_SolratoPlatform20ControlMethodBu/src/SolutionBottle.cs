/*
 * Governs what the method's custom reagent flask holds, reading and writing
 * Method.CustomReagentFlaskContent directly. Permission to change the content is fixed once, at
 * construction.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;

using System;
using System.Linq;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public sealed class SolutionBottle : IBottlePositions
    {
        private const string GxpLockedErrorMessage = "Position locked by developer";

        public SolutionBottle(Method method, bool isGxpPublishedMode)
        {
            Method = method ?? throw new ArgumentNullException(nameof(method));
            // Change is allowed outside GxP published mode, or when the flask is empty, or when no
            // rows from GxP-locked assay steps are in the reagent bottle. The last test runs only
            // if both earlier ones fail.
            ContentChangeAllowed = !isGxpPublishedMode 
                || method.CustomReagentFlaskContent is EmptyPositioningVial 
                || !method.HasRowsFromGxPLockedAssayStepsInReagentBottle();
        }

        private Method Method { get; }

        public PositioningVial CurrentContent => Method.CustomReagentFlaskContent;

        public bool ContentChangeAllowed { get; }
            
        /// <summary>
        /// The checks run in this order and return the first failing message, converted from the
        /// string. A row passes only if change is allowed, it uses a vial, all used contents match
        /// and it is not a mix.
        /// </summary>
        public RepositioningError CanPlaceRow(PositioningRow row)
        {
            if (!ContentChangeAllowed)
            {
                return GxpLockedErrorMessage;
            }

            bool hasUsedVials = row.HasUsedVials();
            if (!hasUsedVials)
            {
                return "No channels used";
            }

            bool sameVariables = row.AllUsedVialContentsAreTheSame();
            if (!sameVariables)
            {
                return "All variables must be the same";
            }

            if (row.IsMix)
            {
                return "Mix not allowed";
            }

            return RepositioningError.NoError;
        }

        public void EmptyBottle()
        {
            if (!ContentChangeAllowed)
            {
                throw new InvalidOperationException(GxpLockedErrorMessage);
            }

            Method.CustomReagentFlaskContent = new EmptyPositioningVial();
        }

        /// <summary>
        /// Stores the first vial whose channel is used. First throws InvalidOperationException when
        /// no channel is used, which is the case CanPlaceRow reports as "No channels used".
        /// </summary>
        public void SetContent(PositioningRow row)
        {
            Method.CustomReagentFlaskContent = row.Vials.First(vial => vial.IsChannelUsed == true);
        }
    }
}
