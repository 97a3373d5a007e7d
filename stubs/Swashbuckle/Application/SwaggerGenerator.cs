// Small stand-in for the unserved Swashbuckle: builds a swagger 2.0 document from Web API's ApiExplorer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Description;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Swashbuckle.Application
{
    /// <summary>
    /// Float gets format double here; Swashbuckle gives it format float.
    /// </summary>
    internal sealed class SwaggerGenerator
    {
        private readonly SwaggerDocsConfig _config;
        private readonly JObject _definitions = new JObject();
        private readonly Dictionary<string, string> _summaries = new Dictionary<string, string>();

        public SwaggerGenerator(SwaggerDocsConfig config)
        {
            _config = config;
            foreach (var member in config.XmlCommentPaths.SelectMany(path => XDocument.Load(path).Descendants("member")))
            {
                var name = (string)member.Attribute("name");
                // Cutting off the parameter list makes overloads share one key, so every overload
                // gets the first one's summary. Swashbuckle matches the full member name,
                // including the parameter types.
                var key = name.Split('(')[0];
                // Only summary is read here. Swashbuckle also turns remarks into operation
                // descriptions and param texts into parameter descriptions.
                var summary = member.Element("summary")?.Value.Trim();
                if (summary != null && !_summaries.ContainsKey(key))
                {
                    _summaries.Add(key, string.Join(" ", summary.Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries)));
                }
            }
        }

        public JObject Build(HttpRequestMessage request)
        {
            var paths = new JObject();
            var explorer = request.GetConfiguration().Services.GetApiExplorer();
            foreach (var api in explorer.ApiDescriptions.OrderBy(a => a.RelativePath))
            {
                var path = "/" + api.RelativePath.Split('?')[0];
                if (!(paths[path] is JObject item))
                {
                    paths[path] = item = new JObject();
                }
                // A second action with the same path and method silently replaces the first here.
                // Swashbuckle throws instead, unless conflicting actions are resolved in its
                // config.
                item[api.HttpMethod.Method.ToLowerInvariant()] = Operation(api);
            }

            var document = new JObject
            {
                ["swagger"] = "2.0",
                ["info"] = new JObject { ["version"] = _config.Version, ["title"] = _config.Title },
                ["host"] = request.RequestUri.Authority,
                ["basePath"] = request.GetRequestContext()?.VirtualPathRoot ?? "/",
                ["schemes"] = new JArray(request.RequestUri.Scheme),
                ["paths"] = paths,
                ["definitions"] = _definitions,
            };
            if (_config.BasicAuthSchemes.Count > 0)
            {
                document["securityDefinitions"] = new JObject(_config.BasicAuthSchemes.Select(s =>
                    new JProperty(s.Key, new JObject { ["type"] = "basic", ["description"] = s.Value.SchemeDescription })));
            }
            return document;
        }

        private JObject Operation(ApiDescription api)
        {
            var action = api.ActionDescriptor;
            var operation = new JObject
            {
                ["tags"] = new JArray(action.ControllerDescriptor.ControllerName),
                ["operationId"] = action.ControllerDescriptor.ControllerName + "_" + action.ActionName,
            };
            if (action is ReflectedHttpActionDescriptor reflected &&
                _summaries.TryGetValue("M:" + reflected.MethodInfo.DeclaringType.FullName + "." + reflected.MethodInfo.Name, out var summary))
            {
                operation["summary"] = summary;
            }

            var parameters = new JArray();
            foreach (var parameter in api.ParameterDescriptions.Where(p => p.ParameterDescriptor != null))
            {
                var type = parameter.ParameterDescriptor.ParameterType;
                var inBody = parameter.Source == ApiParameterSource.FromBody;
                var location = inBody ? "body" : api.Route.RouteTemplate.Contains("{" + parameter.Name) ? "path" : "query";
                var description = new JObject
                {
                    ["name"] = parameter.Name,
                    ["in"] = location,
                    ["required"] = location == "path" || !parameter.ParameterDescriptor.IsOptional,
                };
                if (inBody)
                {
                    description["schema"] = Schema(type);
                }
                else
                {
                    description.Merge(Schema(type));
                }
                parameters.Add(description);
            }
            operation["parameters"] = parameters;

            // Only a 200 or a 204 response is written. SwaggerResponse attributes are not read
            // here, unlike Swashbuckle, which lists their status codes.
            var responseType = api.ResponseDescription.ResponseType ?? api.ResponseDescription.DeclaredType;
            var response = new JObject { ["description"] = "OK" };
            if (responseType == null || responseType == typeof(void))
            {
                operation["responses"] = new JObject { ["204"] = new JObject { ["description"] = "No Content" } };
            }
            else
            {
                if (!typeof(HttpResponseMessage).IsAssignableFrom(responseType) && !typeof(IHttpActionResult).IsAssignableFrom(responseType))
                {
                    response["schema"] = Schema(responseType);
                }
                operation["responses"] = new JObject { ["200"] = response };
            }
            return operation;
        }

        private JObject Schema(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
            {
                return _config.EnumsAsStrings
                    ? new JObject { ["type"] = "string", ["enum"] = new JArray(Enum.GetNames(type)) }
                    : new JObject { ["type"] = "integer", ["format"] = "int32", ["enum"] = new JArray(Enum.GetValues(type).Cast<object>().Select(Convert.ToInt64)) };
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return new JObject { ["type"] = "boolean" };
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32: case TypeCode.UInt32:
                    return new JObject { ["type"] = "integer", ["format"] = "int32" };
                case TypeCode.Int64: case TypeCode.UInt64: return new JObject { ["type"] = "integer", ["format"] = "int64" };
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal: return new JObject { ["type"] = "number", ["format"] = "double" };
                case TypeCode.DateTime: return new JObject { ["type"] = "string", ["format"] = "date-time" };
                case TypeCode.String: case TypeCode.Char: return new JObject { ["type"] = "string" };
            }
            if (type == typeof(DateTimeOffset)) return new JObject { ["type"] = "string", ["format"] = "date-time" };
            // Guid has no format here, where Swashbuckle gives it uuid.
            if (type == typeof(Guid) || type == typeof(TimeSpan) || type == typeof(Uri)) return new JObject { ["type"] = "string" };
            if (type == typeof(byte[])) return new JObject { ["type"] = "string", ["format"] = "byte" };
            if (typeof(IDictionary).IsAssignableFrom(type) || type.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>)))
            {
                var valueType = type.IsGenericType ? type.GetGenericArguments().Last() : typeof(object);
                return new JObject { ["type"] = "object", ["additionalProperties"] = Schema(valueType) };
            }
            if (typeof(IEnumerable).IsAssignableFrom(type))
            {
                var itemType = type.IsArray ? type.GetElementType()
                    : type.GetInterfaces().Concat(new[] { type }).FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0] ?? typeof(object);
                return new JObject { ["type"] = "array", ["items"] = Schema(itemType) };
            }
            if (type == typeof(object)) return new JObject { ["type"] = "object" };

            var id = _config.FullTypeNameSchemaIds ? type.FullName.Replace('+', '.') : type.Name;
            if (_definitions[id] == null)
            {
                var properties = new JObject();
                var definition = new JObject { ["type"] = "object", ["properties"] = properties };
                if (_summaries.TryGetValue("T:" + type.FullName.Replace('+', '.'), out var typeSummary))
                {
                    definition["description"] = typeSummary;
                }
                // Added before its properties, so a type that refers to itself ends in a reference.
                _definitions[id] = definition;
                // Properties come from reflection, so JSON.NET attributes and naming settings are
                // not applied. Swashbuckle takes them from the serializer's contract resolver.
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0))
                {
                    var schema = Schema(property.PropertyType);
                    if (_summaries.TryGetValue("P:" + property.DeclaringType.FullName.Replace('+', '.') + "." + property.Name, out var summary))
                    {
                        schema["description"] = summary;
                    }
                    properties[property.Name] = schema;
                }
            }
            return new JObject { ["$ref"] = "#/definitions/" + id };
        }
    }
}
