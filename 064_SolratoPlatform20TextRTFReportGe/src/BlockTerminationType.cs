/*
 * Lists the conditions under which a block of template lines ends.
 */
namespace Solrato.Platform20.Text.RTFReportGenerator
{
	enum BlockTerminationType
	{
		EndOfFile,
		Next,
		ElseOrEndIf,
		ElseIf,
		EndIf,
		NewSection
	}
}
