/*
 * Registers tagged injection metadata with the current cycle at compile time and emits an Echo
 * line on the AProg control link that refers to it by index.
 */
using System.Globalization;
using System.Text;
using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.Metadata;

namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    internal class InstrumentInjectionDataCommand : InstrumentCurveDataCommand
    {
        public int InjectIndex { get; internal set; }

        public InstrumentInjectionDataCommand(
            string commandName,
            string mdlLine,
            CurveDataCommand definition) : base(commandName, mdlLine, definition)
        {
            InjectIndex = 1;
        }

        internal override TaggedMetadata GetTaggedMetaData(RunContext context)
        {
            TaggedMetadata data = base.GetTaggedMetaData(context);
            data.InjectIndex = InjectIndex;
            return data;
        }

        internal override string Compile(RunContext context)
        {
            base.Compile(context);
            if (Options.TryGet('I', out Option injectionIndex))
            {
                string sInjection = injectionIndex.Argument.Compile(context);
                if (!int.TryParse(sInjection, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out int n))
                {
                    throw new RuntimeException("Invalid InjectionData injection index value: " + sInjection);
                }

                InjectIndex = n;
            }

            // The index returned by the cycle is what the Echo line carries. Each compile adds a
            // new entry, so compiling twice registers the metadata twice.
            int injectionDataIndex = context.DataProcessor.CurrentCycle.AddInjectionDataDuringCompile(GetTaggedMetaData(context));
            var builder = new StringBuilder("Echo ");
            builder.Append(" -r");
            builder.Append(context.AProgControlLink.LinkId);
            builder.Append(" -bIFC_r ");
            builder.Append("INJECTIONDATA");
            builder.Append(" ");
            builder.Append(injectionDataIndex);
            return builder.ToString();
        }
    }

}
