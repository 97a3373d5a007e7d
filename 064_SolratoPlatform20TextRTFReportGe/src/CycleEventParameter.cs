/*
 * Assigns a fixed short code to each cycle event parameter kind; every value is explicit and not
 * sequential, so members can be reordered without changing any code.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
	[SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
	public enum CycleEventParameter : short
	{
		None		=   0,
		Flowcells	=  99,
		BufferId	=  98,
		TimeAndDate =   100,
		Exitcode	=  101,
		Flow		=  102,
		InjectId	= 105,
		Boolean		= 108,
		Spot		= 111,
		Position	= 112,
		Quality		= 113,
		Time		= 115,
		Temperature	= 116,
		Volume		= 118,
		Text		= 120,
		Frequency	= 122,
		Percent		=  37,
		CycleTime   =  64
	}
}
