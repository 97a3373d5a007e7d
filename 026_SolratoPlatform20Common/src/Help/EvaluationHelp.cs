/*
 * Holds help topic page names as string constants, each an HTML file name with no folder or
 * address. Because they are const, their values are copied into each calling assembly at compile
 * time, so a changed value only takes effect where the callers are rebuilt.
 */
namespace Solrato.Platform20.Common.Help
{
    public static class EvaluationHelp
	{
		/// <summary>
		/// Values are bare page names, so whatever opens them must supply the location where the
		/// pages live.
		/// </summary>
		public const string Affinity = "GUID-AA66B7FE-0A61-4DDE-86DB-8F0F13E76FFE.html";
		public const string NewEvaluation = "GUID-152829A8-A244-4C8C-8957-97485BF34570.html";
		public const string EvalVersionHistory = "GUID-4ABD903D-CB6B-42F0-9851-2E744DBB2F01.html";
		/// <summary>
		/// New and NewEvaluation are separate constants with different pages, so pick a topic by
		/// its value rather than by how alike the names look.
		/// </summary>
		public const string New = "GUID-43891E03-3B2F-49FD-A9B6-1B3143AA18B1.html";
		public const string ReportTool = "GUID-400EF2CF-1C5D-4B52-AA76-E9AF541EF3E4.html";
		public const string EvaluationProperties = "GUID-E3D290C5-CB10-4C6F-A992-D02F787775F0.html";
		public const string KineticsAffinity = "GUID-72DE487D-F604-45C5-99A2-EA6F2519A49E.html";
		public const string Plot = "GUID-02946229-F28F-42B4-9CCB-C008547B98EA.html";
		public const string Sensorgram = "GUID-56DD9A4D-85A0-4BBD-9C7C-A33916BF2A71.html";
		/// <summary>
		/// Properties, EvaluationProperties and RunProperties each hold a different page name.
		/// </summary>
		public const string Properties = "GUID-F85E4198-04ED-4985-BE3F-C4C54C507A2C.html";
		public const string ReportPoints = "GUID-B977FB36-4A99-4B3F-9B10-857F1805FDBD.html";
		public const string SolventCorrection = "GUID-DC47047F-9742-44F0-95FB-7690FAD2FF49.html";
		public const string Variables = "GUID-4C58D51A-670B-4B77-B1D3-8749F77F5077.html";
		public const string CreateMethod = "GUID-77503CC4-EAA7-4BC7-BCF6-80CEF43310E5.html";
		public const string Export = "GUID-C98636FD-1436-487D-AAC5-CC85863E8C07.html";
		public const string Kinetics = "GUID-E1E791EF-8195-4227-AF8E-FDA23918E09C.html";
		public const string OpenEvaluation = "GUID-3A4B6102-75D3-4209-A599-8325C9B360BF.html";
		public const string EpitopeBinning = "GUID-14DD183C-5ECE-46F2-A5A4-5D4EB42C2918.html";
		public const string ConcentrationItem = "GUID-6B218E49-A5E4-4D8D-A6E5-89D27977F23A.html";
		public const string ExportPdf = "GUID-65D923D5-6EBE-4164-9871-CC6DA21CC458.html";
		public const string RunProperties = "GUID-2BEBEF43-1BAD-4403-8B8D-A62FBC99CDBD.html";
		public const string EditMarkers = "GUID-64BBADE3-0053-4BE6-B8B6-F912F6CCB4D0.html";
		public const string GxpUsers = "GUID-3DDB6375-25B9-4FAC-B1C5-C3042F401ACD.html";
		public const string ReviseGxpProcedure = "GUID-0C2D3F66-994B-47C7-96FA-9B1BE9247812.html";
		public const string ManageProcedures = "GUID-1A732F62-A9D1-4034-9948-2F9476E2EC05.html";
		public const string NewGxpProcedure = "GUID-87DDBC44-D407-41B1-87EF-3A88A64CAF67.html";
		public const string AuditTrail = "GUID-45BF9D37-DD0E-4EA3-9911-554F57992F04.html";
		/// <summary>
		/// A new topic needs its own constant here, holding the page name that the help content
		/// provides.
		/// </summary>
		public const string PredictionModels = "GUID-D8CC00EB-48B9-4EAC-B2AF-F926516BAE38.html";
	}
}
