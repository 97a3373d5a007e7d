/*
 * Exposes one custom variable of a command as a pass-through: every getter and setter reads or
 * writes the wrapped data object directly, so changes are visible to anything else holding that
 * object. Nothing is cached, so each read reflects current values, and Id can only be read here.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using System;

namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    public class CustomVariableModel : ICustomVariableModel
    {
        private readonly CustomVariable _customVariableDataModel;

        public VariableValueType ValueType { get => _customVariableDataModel.ValueType; set => _customVariableDataModel.ValueType = value; }
        public object Value { get => _customVariableDataModel.Value; set => _customVariableDataModel.Value = value; }
        public string Name { get => _customVariableDataModel.Name; set => _customVariableDataModel.Name = value; }
        public int Id => _customVariableDataModel.Id;

        public CustomVariableModel(CustomVariable customVariableDataModel)
        {
            _customVariableDataModel = customVariableDataModel;
        }
    }
}
