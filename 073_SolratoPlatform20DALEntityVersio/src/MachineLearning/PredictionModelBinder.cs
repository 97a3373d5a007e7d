using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.MachineLearning
{
    /// <summary>
    /// Binds only the types a prediction model file holds: the entity types of the model's own
    /// assembly, lists and arrays of them and the framework values they carry; any other type
    /// stops the read. Assemblies are matched by simple name, so files written by other program
    /// versions still read.
    /// </summary>
    internal sealed class PredictionModelBinder : SerializationBinder
    {
        private static readonly Type[] FrameworkTypes = { typeof(List<>), typeof(Nullable<>), typeof(Guid), typeof(DateTimeOffset), typeof(DateTime), typeof(string) };

        private readonly Assembly _modelAssembly;

        public PredictionModelBinder(Type modelType)
        {
            _modelAssembly = modelType.Assembly;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            var type = Type.GetType(typeName + ", " + assemblyName, FindAssembly, null);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Type not allowed in a prediction model file: " + typeName);
            }
            return type;
        }

        private Assembly FindAssembly(AssemblyName name)
        {
            if (name.Name == _modelAssembly.GetName().Name)
            {
                return _modelAssembly;
            }
            return name.Name == typeof(object).Assembly.GetName().Name ? typeof(object).Assembly : null;
        }

        private bool IsAllowed(Type type)
        {
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                return FrameworkTypes.Contains(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsAllowed);
            }
            return type.IsPrimitive || type.Assembly == _modelAssembly || FrameworkTypes.Contains(type);
        }
    }
}
