using Solrato.Platform20.Common.MethodBuilderModel.Models;
