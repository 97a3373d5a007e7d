/*
 * Provides per-vial display data for microplate wells in the method builder. Colour comes from the
 * colour provider, given the vial's control type. Tooltips come from ContentToolTip, and the Mix
 * and Return flags come from the content's row type. The GxP lock is a single flag fixed at
 * construction.
 */
using System;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.MethodBuilder.Models
{
   public sealed class MethodVialMetadataRetriever : IWellMetadataRetriever
   {
      public MethodVialMetadataRetriever(IControlsHandler controlHandler, IWellColorProvider colorProvider, bool isGxpMode)
      {
         ControlHandler = controlHandler ?? throw new ArgumentNullException(nameof(controlHandler));
         ColorProvider = colorProvider ?? throw new ArgumentNullException(nameof(colorProvider));
         IsGxpMode = isGxpMode;
      }

      private IControlsHandler ControlHandler { get; }

      private IWellColorProvider ColorProvider { get; }

      private bool IsGxpMode { get; }

      private MethodRunInjectionControlType GetControl(Vial vial)
      {
         return ControlHandler.ControlTypeFor(vial.VialContent.Solution);
      }

      /// <summary>
      /// The control type is looked up from the solution only for booked vials whose content uses a
      /// channel; every other vial is coloured with None.
      /// </summary>
      public WellColor GetColor(Vial vial, RackPosition rackPosition)
      {
         var controlType = vial.IsBooked && vial.VialContent.IsChannelUsed
            ? GetControl(vial)
            : MethodRunInjectionControlType.None;
         return ColorProvider.GetColor(vial, controlType);
      }

      /// <summary>
      /// Unbooked vials get null in every case.
      /// </summary>
      public string GetTooltip(Vial vial)
      {
         // Mix and Return rows show "Empty" and Wash rows show "Full", in place of a
         // volume; -1 makes ContentToolTip leave out the number.
         switch (vial.VialContent.PositionRowType)
         {
            case PositionRowType.Mix:
            case PositionRowType.ReturnPosition:
               return vial.IsBooked ? ContentToolTip.Create(vial.VialContent, -1, "Empty") : null;

            case PositionRowType.Wash:
               return vial.IsBooked ? ContentToolTip.Create(vial.VialContent, -1, "Full") : null;

            default:
               // For example, a booked vial with volume 50 ends its tooltip with "Volume: 50 µl".
               return vial.IsBooked ? ContentToolTip.Create(vial.VialContent, vial.Volume, "µl") : null;
         }
      }

      /// <summary>
      /// Ignores the vial, so either every vial is locked or none is.
      /// </summary>
      public bool IsGxpLocked(Vial vial)
      {
         return IsGxpMode;
      }

      public bool IsMix(Vial vial)
      {
         return vial.VialContent.PositionRowType == PositionRowType.Mix;
      }

      public bool IsReturnPosition(Vial vial)
      {
         return vial.VialContent.PositionRowType == PositionRowType.ReturnPosition;
      }
   }
}
