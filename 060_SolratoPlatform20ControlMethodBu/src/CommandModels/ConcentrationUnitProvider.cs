/*
 * Gives the concentration unit a method sets for one command type, read afresh on every access.
 * The first unit setting whose command type matches wins; when none matches, ConcentrationUnit.M
 * is returned.
 */
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    public class ConcentrationUnitProvider : IConcentrationUnitProvider
    {
        public ConcentrationUnitProvider(Method method, CommandType commandType)
        {
            _method = method;
            _commandType = commandType;
        }

        private readonly Method _method;
        private readonly CommandType _commandType;
        public ConcentrationUnit ConcentrationUnit => _method.ConcentrationUnitSettings.FirstOrDefault(s => s.CommandType == _commandType)?.ConcentrationUnitType ?? ConcentrationUnit.M;
    }
}
