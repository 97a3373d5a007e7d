namespace Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon
{
    // =>IMPORTANT: don't forget to modify Record 'Color' too
    public enum ChartColor
    {
        /// <summary>
        /// Members have implicit numbers: None is 0 and each following member adds one. Inserting a
        /// member shifts the numbers of all later ones, so any stored or mapped values change with
        /// it. The Curve1 to Curve16 range must stay contiguous for code that picks a curve colour
        /// by offset.
        /// </summary>
        None,
        WhiteBrush,
        ElementLineBrush,
        TextPrimaryOverLightDisabledBrush,
        TextPrimaryOverLightBrush,
        RmaxExpected,
        BlackBrush,
        ElementFocusedBrush,

        Curve1,
        Curve2,
        Curve3,
        Curve4,
        Curve5,
        Curve6,
        Curve7,
        Curve8,
        Curve9,
        Curve10,
        Curve11,
        Curve12,
        Curve13,
        Curve14,
        Curve15,
        Curve16,

        CurveExtension1,
        CurveExtension2,

        //additional fro selection session
        ControlTypePositive,
        ControlTypeNegative,
        ControlTypeBlank,
        ControlTypeNone,

        CurveTypeReference,
        CurveTypeActive,
        CurveTypeReferenceSubtracted,
        CurveTypeCorrected,

        CyclePurposeConditioning,
        CyclePurposeAnalysis,
        CyclePurposeStartup,
        CyclePurposeSolventCorrection,
        CyclePurposeGeneral,
        BindingBehaviourMarkerNone,
        BindingBehaviourMarkerMultiple,
        BindingBehaviourMarkerRLargerThanRmax,
        BindingBehaviourMarkerSlope,
        BindingBehaviourMarkerSlowDissociation,
        MarkerNone,
        BlueBrush,
        RedBrush,
        MimeraGreenBrush,
        MimeraDarkBlueBrush,

        BinderPredictionGood,
        BinderPredictionPoor,
        BinderPredictionUncertain,
        BinderPredictionNa,
        BinderPredictionBelowCutOff
    }
}
