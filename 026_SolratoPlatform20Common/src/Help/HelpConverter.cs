/*
 * Maps help page identifiers to help file names and instrument series to help content types. The
 * two-argument GetPageName covers Control pages, and for many of them it picks between two files
 * by content type; the one-argument overload covers GxP and Evaluation pages and has no content
 * type. GetHelpContentType turns an instrument series into the content type that the first
 * overload expects. Both overloads fall back to index.html for any page they don't list, so a page
 * passed to the wrong overload yields the index page without any error.
 */
using System;

namespace Solrato.Platform20.Common.Help
{
    internal static class HelpConverter
    {
        /// <summary>
        /// Content type matters only in the conditional cases: Control8Series selects the first
        /// file name and every other content type the second.
        /// </summary>
        public static string GetPageName(HelpPages helpPage, HelpContentType contentType)
        {
            // Cases that return a single literal whatever the content type: Index,
            // ControlActionHistory, ControlImmobilizationMethodPos, ControlInstrumentControlMain,
            // ControlInstrumentControlStartupNoInstrument, ControlInstrumentPreferences,
            // ControlMethodsOpenMethod and ControlRunsRunProperties.
            switch (helpPage)
            {
                case HelpPages.ControlActionHistory:
                    return @"GUID-AC31CE56-DC13-454F-88E3-83BAB4D68971.html";

                case HelpPages.ControlEpitopeBinningSetup:
                    // Only Control8Series has a dedicated page here; every other content type gets
                    // the index page.
                    return contentType == HelpContentType.Control8Series ? "GUID-6F0D366B-AFBC-40BF-A6A5-36C5DDEFF8FB.html" : "index.html";

                case HelpPages.ControlImmobilizationMethodDef:
                    return contentType == HelpContentType.Control8Series ? "GUID-23C4F5E8-6066-4694-BFEB-674A86F01FDE.html" : "GUID-C6D84C84-BB92-4400-9D47-B005E5D57C53.html";

                case HelpPages.ControlImmobilizationMethodPos:
                    return @"GUID-CEFB8DBD-DAE5-4CD7-A22F-03EE99B33AE2.html";

                case HelpPages.ControlImportVariableValues:
                    return contentType == HelpContentType.Control8Series ? "GUID-8DD5A418-5DDC-4EC0-B1E9-A531B56752B3.html" : "GUID-C80AB16D-AA91-46D7-944F-5D5BA37FEE06.html";

                case HelpPages.Index:
                    // Index is listed explicitly, though the fallback after the switch gives the
                    // same name.
                    return @"index.html";

                case HelpPages.ControlInstrumentControlMain:
                    return @"GUID-FDB14773-5E62-499F-8BDF-6B436B8644B9.html";

                case HelpPages.ControlInstrumentControlStartupNoInstrument:
                    return @"GUID-E86B3521-C042-4B4D-AC37-CCC4275F70EA.html";

                case HelpPages.ControlInstrumentPreferences:
                    return @"GUID-10B0154D-5462-48E3-A848-64394F5478F9.html";

                case HelpPages.ControlInteractiveRunRunView:
                    return contentType == HelpContentType.Control8Series ? "GUID-F2AB5B11-ADB6-4458-9BB5-8E1A21A07F30.html" : "GUID-A74DDFB4-4307-4DAD-8AEE-6373BE103140.html";

                case HelpPages.ControlMethodBuilderCycleRunList:
                    return contentType == HelpContentType.Control8Series ? "GUID-8339060F-9136-4170-9B3E-4180AB6FB9EB.html" : "GUID-7BE81D21-6035-463E-918E-80F513E8DB2B.html";

                case HelpPages.ControlMethodBuilderDefinitions:
                    return contentType == HelpContentType.Control8Series ? "GUID-00A16BC5-905F-4D0B-9D6B-0572B9EA8386.html" : "GUID-279F9A3B-7B72-40EE-8EEF-22A06F65DC7D.html";

                case HelpPages.ControlMethodBuilderEnterVariables:
                    return contentType == HelpContentType.Control8Series ? "GUID-E97DB265-946E-4DBC-BDC0-A46ECE33AF4E.html" : "GUID-EF314CB2-F20B-4360-9175-DD4E6D38D9A9.html";

                case HelpPages.ControlMethodBuilderPlateLayout:
                    return contentType == HelpContentType.Control8Series ? "GUID-8A15015D-494B-4DCD-9A8D-7483143E826E.html" : "GUID-B1681203-15F6-428E-AE21-172E761AFA25.html";

                case HelpPages.ControlMethodInProgress:
                    return contentType == HelpContentType.Control8Series ? "GUID-A053D2F4-A024-4AE6-AA05-CA2C19D59F14.html" : "GUID-4478FEC9-88BE-4188-9E6A-35423CCE1460.html";

                case HelpPages.ControlMethodsNewMethod:
                    // Example: ControlMethodsNewMethod with Control1Series fails the equality test
                    // and returns the second name; with Control8Series it returns the first.
                    return contentType == HelpContentType.Control8Series ? "GUID-7639E305-49C1-4BF7-8854-CEFE02028FCC.html" : "GUID-15B499E9-2159-4DD0-A7BF-4D96B887D0C7.html";

                case HelpPages.ControlMethodsOpenMethod:
                    return @"GUID-AD8C49A6-65F2-4EC3-B92D-6278DD651BD5.html";

                case HelpPages.ControlRunsOpenRun:
                    return contentType == HelpContentType.Control8Series ? "GUID-50A6FE81-5B74-4053-A6D4-0D73A92626F2.html" : "GUID-50A6FE81-5B74-4053-A6D4-0D73A92626F2.html";

                case HelpPages.ControlRunsResults:
                    return contentType == HelpContentType.Control8Series ? "GUID-515802DC-0CB7-4F1F-A702-19C31BBE9075.html" : "GUID-5A15FC71-EBC4-4F4C-B844-0977219857C4.html";

                case HelpPages.ControlRunsRunProperties:
                    return @"GUID-6E490C63-1D9C-469B-81EB-3CCB972D02DE.html";

                case HelpPages.ControlRunsSensorgrams:
                    return contentType == HelpContentType.Control8Series ? "GUID-D65BA680-8D3F-4D51-996F-7E4BFC2CA186.html" : "GUID-FD7E1406-37EA-4283-BE1B-58084779854F.html";

                case HelpPages.ControlStartMethodRun:
                    return contentType == HelpContentType.Control8Series ? "GUID-A3C6EDED-4335-4F2E-938D-5EBB39968297.html" : "GUID-FCB87F33-F70F-47FF-9339-770A99E15B8D.html";
            }

            // Reached for any HelpPages value without a case in this switch, including all GxP and
            // Evaluation pages.
            return "index.html";
        }

        /// <summary>
        /// Every case returns a single literal, so these pages resolve to the same file whatever
        /// the instrument series.
        /// </summary>
        public static string GetPageName(HelpPages helpPage)
        {
            switch (helpPage)
            {
                case HelpPages.GxPAuditTrail:
                    return @"GUID-152CB847-E280-4859-998B-582A898A8FD1.html";

                case HelpPages.GxPUsers:
                    return @"GUID-C3555871-729B-4635-9656-8ACE21A0AC61.html";

                case HelpPages.GxPManageProceduresGeneral:
                    return @"GUID-7955CA89-EB08-4C35-BC2A-49D3C374A7B3.html";

                case HelpPages.GxPManageProceduresRevisionHistory:
                    return @"GUID-D8B1704E-50D5-48BE-995E-998D9506A994.html";

                case HelpPages.GxPNewProcedureId:
                    return @"GUID-903A472A-A2FB-4551-A92B-DD72AC082554.html";

                case HelpPages.GxPProcedureStartId:
                    return @"GUID-3285E58F-94E7-4DF4-9314-21B02B2484BE.html";

                case HelpPages.GxPReviseGxpProcedureId:
                    return @"GUID-463CC794-26DE-4782-AA78-C9B4D21022A1.html";

                case HelpPages.GxPSignatures:
                    return @"GUID-8841AAF2-02F7-40EA-A0E5-453B861FB437.html";

                case HelpPages.GxPSignatureSettings:
                    return @"GUID-0C915D1A-D82E-44D7-880C-833DF15F1CEA.html";

                case HelpPages.GxPVersionHistory:
                    return @"GUID-D9247F95-51F4-44FE-A86A-80E3A185B048.html";

                case HelpPages.EvaluationActionHistory:
                    // Same file name as ControlActionHistory in the other overload.
                    return @"GUID-AC31CE56-DC13-454F-88E3-83BAB4D68971.html";

                case HelpPages.EvaluationAffinity:
                    // EvaluationAffinity, EvaluationKineticsAffinity and EvaluationKinetics all
                    // return this same file name.
                    return @"GUID-72DE487D-F604-45C5-99A2-EA6F2519A49E.html";

                case HelpPages.EvaluationNewEvaluation:
                    return @"GUID-152829A8-A244-4C8C-8957-97485BF34570.html";

                case HelpPages.EvaluationNew:
                    return @"GUID-58A459C8-4879-4B5F-AA15-A2D7C4BB23AE.html";

                case HelpPages.EvaluationReportTool:
                    // EvaluationExportPdf returns this same file name.
                    return @"GUID-65D923D5-6EBE-4164-9871-CC6DA21CC458.html";

                case HelpPages.EvaluationProperties:
                    return @"GUID-E3D290C5-CB10-4C6F-A992-D02F787775F0.html";

                case HelpPages.EvaluationKineticsAffinity:
                    return @"GUID-72DE487D-F604-45C5-99A2-EA6F2519A49E.html";

                case HelpPages.EvaluationPlot:
                    return @"GUID-02946229-F28F-42B4-9CCB-C008547B98EA.html";

                case HelpPages.EvaluationSensorgram:
                    return @"GUID-56DD9A4D-85A0-4BBD-9C7C-A33916BF2A71.html";

                case HelpPages.EvaluationCurrentEvaluationProperties:
                    return @"GUID-F85E4198-04ED-4985-BE3F-C4C54C507A2C.html";

                case HelpPages.EvaluationReportPoints:
                    return @"GUID-B977FB36-4A99-4B3F-9B10-857F1805FDBD.html";

                case HelpPages.EvaluationSolventCorrection:
                    return @"GUID-DC47047F-9742-44F0-95FB-7690FAD2FF49.html";

                case HelpPages.EvaluationVariables:
                    return @"GUID-4C58D51A-670B-4B77-B1D3-8749F77F5077.html";

                case HelpPages.EvaluationCreateMethod:
                    return @"GUID-77503CC4-EAA7-4BC7-BCF6-80CEF43310E5.html";

                case HelpPages.EvaluationExport:
                    return @"GUID-E4410F7A-CB39-467E-B59F-9DA16C60FD4D.html";

                case HelpPages.EvaluationKinetics:
                    return @"GUID-72DE487D-F604-45C5-99A2-EA6F2519A49E.html";

                case HelpPages.EvaluationOpenEvaluation:
                    return @"GUID-3A4B6102-75D3-4209-A599-8325C9B360BF.html";

                case HelpPages.EvaluationEpitopeBinning:
                    return "GUID-14DD183C-5ECE-46F2-A5A4-5D4EB42C2918.html";

                case HelpPages.EvaluationConcentrationItem:
                    return "GUID-6B218E49-A5E4-4D8D-A6E5-89D27977F23A.html";

                case HelpPages.EvaluationExportPdf:
                    return "GUID-65D923D5-6EBE-4164-9871-CC6DA21CC458.html";

                case HelpPages.EvaluationRunProperties:
                    return "GUID-2BEBEF43-1BAD-4403-8B8D-A62FBC99CDBD.html";

                case HelpPages.EvaluationEditMarkers:
                    return "GUID-64BBADE3-0053-4BE6-B8B6-F912F6CCB4D0.html";

                case HelpPages.EvaluationPredictionModels:
                    return @"GUID-F23B0CDA-77EC-46C0-B897-9AC64FB53139.html";

                case HelpPages.Index:
                    return "index.html";
            }

            // Any Control page passed here lands on this fallback and gets the index page, since
            // this switch lists none of them.
            return "index.html";
        }

        /// <summary>
        /// Only OneSeries maps to Control1Series; every other series value maps to Control8Series.
        /// </summary>
        public static HelpContentType GetHelpContentType(HelpInstrumentSeriesTypes instrumentSeriesTypes)
        {
            if (instrumentSeriesTypes == HelpInstrumentSeriesTypes.OneSeries) return HelpContentType.Control1Series;
            return HelpContentType.Control8Series;
        }
    }
}
