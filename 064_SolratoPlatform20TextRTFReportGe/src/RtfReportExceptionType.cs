namespace Solrato.Platform20.Text.RTFReportGenerator
{
	/// <summary>
	/// Error type identifiers for more secure code with non-conflicting messages.
	/// </summary>
	public enum RtfReportExceptionType
	{
		/// <summary>
		/// Invalid result file name.
		/// </summary>
		InvalidResultFileName = 0,
		/// <summary>
		/// Result file is in use.
		/// </summary>
		ResultFileIsInUse = 1,
		/// <summary>
		/// Invalid result file format.
		/// </summary>
		InvalidResultFileFormat = 2,
		/// <summary>
		/// Failed to load result file environment.
		/// </summary>
		FailedToLoadResultFileEnvironment = 3,
		/// <summary>
		/// Failed to load report point table header.
		/// </summary>
		FailedToLoadReportPointTableHeader = 4,
		/// <summary>
		/// Failed to load report point table row.
		/// </summary>
		FailedToLoadReportPointTableRow = 5,
		/// <summary>
		/// Failed to load application data.
		/// </summary>
		FailedToLoadApplicationData = 6,
		/// <summary>
		/// Missing '=' in variable assignment.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", 
			 "CA1702:CompoundWordsShouldBeCasedCorrectly", 
			 MessageId = "InVariable")]
		MissingEqualCharacterInVariableAssignment = 7,
		/// <summary>
		/// Missing variable name in assignment.
		/// </summary>
		MissingVariableNameInAssignment = 8,
		/// <summary>
		/// Missing '(' in array assignment.
		/// </summary>
		MissingLeftParenthesisCharacterInArrayAssignment = 9,
		/// <summary>
		/// For loop step value is zero.
		/// </summary>
		ForLoopStepValueIsZero = 10,
		/// <summary>
		/// Failed to fetch loop step value.
		/// </summary>
		FailedToFetchLoopVariable = 11,
		/// <summary>
		/// Number or array variable name expected.
		/// </summary>
		NumberOrArrayVariableNameExpected = 12,
		/// <summary>
		/// Only one dimensional arrays are supported in this function.
		/// </summary>
		OnlyOneDimensionalArraysAreSupportedInThisFunction = 13,
		/// <summary>
		/// Arrays must be of same length.
		/// </summary>
		ArraysMustBeOfSameLength = 14,
		/// <summary>
		/// Array pair must have identical identifiers.
		/// </summary>
		ArrayPairMustHaveIdenticalIndexes = 15,
		/// <summary>
		/// Cannot create an array variable with same name as a number variable.
		/// </summary>
		CannotCreateAnArrayVariableWithSameNameAsAVariable = 16,
		/// <summary>
		/// Cannot create a variable with same name as an array variable.
		/// </summary>
		CannotCreateAVariableWithSameNameAsAnArrayVariable = 17,
		/// <summary>
		/// Failed to create blr file.
		/// </summary>
		FailedToCreateBlrFile = 18,
		/// <summary>
		/// Invalid page number.
		/// </summary>
		InvalidPageNumber = 19,
		/// <summary>
		/// No column headers in displayed table.
		/// </summary>
		NoColumnHeadersInTable = 20,
		/// <summary>
		/// Cannot find a match.
		/// </summary>
		CannotFindAMatch = 21,
		/// <summary>
		/// Missing useallresults parameter.
		/// </summary>
		MissingUseAllResultsParameter = 22,
		/// <summary>
		/// Result item path may not contain two or more consecutive path indicators.
		/// </summary>
		ResultItemPathMayContainsDoubleSlashes = 23,
		/// <summary>
		/// Invalid relative path- result item path may only refer to nodes in result xml file.
		/// </summary>
		InvalidRelativeResultItemPath = 24,
		/// <summary>
		/// Relative path reported out of root level, too many .\ 's.
		/// </summary>
		RelativePathBeyondRootLevel = 25,
		/// <summary>
		/// Result item path not found.
		/// </summary>
		ResultItemPathNotFound = 26,
		/// <summary>
		/// Failed to save variable file.
		/// </summary>
		FailedToSaveVariableFile = 27,
		/// <summary>
		/// No result xml nodes found.
		/// </summary>
		NoResultXmlNodesFound = 28,
		/// <summary>
		/// Only one root result xml node is allowed.
		/// </summary>
		OnlyOneRootResultXmlNodeIsAllowed = 29,
		/// <summary>
		/// Invalid result xml node type attribute value.
		/// </summary>
		InvalidResultXmlTypeAttribute = 30,
		/// <summary>
		/// Invalid result xml boolean value.
		/// </summary>
		InvalidResultXmlBooleanValue = 31,
		/// <summary>
		/// Invalid result xml double value.
		/// </summary>
		InvalidResultXmlDoubleValue = 32,
		/// <summary>
		/// Page count is readonly when an rtf report is attached to a notation token.
		/// </summary>
		PageCountIsReadOnlyWhenRtfReportIsAttached = 33,
		/// <summary>
		/// Page number is out of range.
		/// </summary>
		PageNumberOutOfRange = 34,
		/// <summary>
		/// Cycle datapoint does not exist in current cycle event file (cycle number out of range?).
		/// </summary>
		CycleEventDoesNotExist = 35,
		/// <summary>
		/// Datapoint must be in syntax [hh:mm:ss] or [mm:ss].
		/// </summary>
		CycleEventTimestampSyntax = 36,
		/// <summary>
		/// Cycle data point didn't exist in current cycle event file (parameter missing?).
		/// </summary>
		CycleEventParameterNotFound = 37,
		/// <summary>
		/// Invalid cycle number.
		/// </summary>
		InvalidCycleNumber = 38,
		/// <summary>
		/// Invalid cycle event identifier.  Missing user data?
		/// </summary>
		InvalidCycleEventId = 39,
		/// <summary>
		/// Invalid cycle event parameter identifier.
		/// </summary>
		InvalidCycleEventParameterId = 40,
		/// <summary>
		/// Failed to load and interpret application.ini file data.
		/// </summary>
		FailedToLoadAndInterpretApplicationIniFileData = 41,
		/// <summary>
		/// Failed to load and interpret application.xml file data.
		/// </summary>
		FailedToLoadAndInterpretApplicationXmlData = 42,
		/// <summary>
		/// Unsupported data type in xml node.
		/// </summary>
		UnsupportedDataTypeInXmlNode = 43,
		/// <summary>
		/// Application data stream not found.
		/// </summary>
		ApplicationDataStreamNotFound = 44,
		/// <summary>
		/// Failed to load storage stream.
		/// </summary>
		FailedToLoadStream = 45,
		/// <summary>
		/// Failed to load filetags from result file, corrupt report point?
		/// </summary>
		FailedToLoadFileTags = 46,
	}
}
