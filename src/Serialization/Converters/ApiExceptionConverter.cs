/*
 * Converts exceptions to and from a JSON error object that carries a message, a type and a numeric
 * status. Writing serializes the exception with a private serializer that lacks this converter. It
 * then strips runtime and debugging fields and fills in message, type and status. Reading picks an
 * ApiException subtype from the status, and for 403 also from the type name, then sets the message
 * and the type. Both directions share ExceptionSerializer and the string helpers below.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using Renlerio.Core.Exceptions;
using Renlerio.Core.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Renlerio.Core.Serialization.Converters
{
    public class ApiExceptionConverter : JsonConverter
    {
        /// <summary>
        /// Matches a generic arity suffix, so the type name "Wrapper`1" becomes "Wrapper".
        /// </summary>
        private static readonly Regex GenericTypeRegex = new Regex(@"`.+$", RegexOptions.Compiled);
        /// <summary>
        /// Built once, when the type initializes, from JsonConvertDefaultSettings.Create, so
        /// changes made to CustomConfigure afterwards don't reach it.
        /// </summary>
        private static readonly JsonSerializer ExceptionSerializer = CreateExceptionSerializer();
        /// <summary>
        /// Exception.Message has no setter, so ReadJson writes the message through this private
        /// field instead.
        /// </summary>
        private static readonly FieldInfo MessageField = typeof(Exception).GetField("_message", BindingFlags.Instance | BindingFlags.NonPublic);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is Exception exception)
            {
                // ExceptionSerializer has no ApiExceptionConverter, so this call doesn't re-enter
                // WriteJson. ToCamelCase then normalizes the key names that the removals below
                // look up.
                var item = JObject.FromObject(value, ExceptionSerializer).ToCamelCase();
                item.Remove("stackTrace");
                item.Remove("stackTraceString");
                item.Remove("remoteStackTraceString");
                item.Remove("remoteStackIndex");
                item.Remove("exceptionMethod");
                item.Remove("watsonBuckets");
                item.Remove("data");
                item.Remove("innerException");
                item.Remove("helpLink");
                item.Remove("helpURL");
                item.Remove("className");
                item.Remove("source");
                item.Remove("hResult");

                // Overwrites the serialized message with the text from GetCombinedMessage.
                item["message"] = exception.GetCombinedMessage();
                item["type"] = GetExceptionType(item, exception);
                // A missing status becomes 500. A status given as an enum name becomes its number,
                // matched case-insensitively, so "notFound" becomes 404. A value that doesn't
                // parse is left as it is.
                if (!item.ContainsKey("status"))
                {
                    item["status"] = 500;
                }
                else if (Enum.TryParse(GetString(item, "status"), true, out HttpStatusCode status))
                {
                    item["status"] = (int)status;
                }

                item.WriteTo(writer);
            }
            else
            {
                writer.WriteNull();
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var item = ExceptionSerializer.Deserialize<JObject>(reader);
            // A JSON null reads as a null exception.
            if (item == null)
            {
                return null;
            }

            ApiException exception;
            var type = GetString(item, "type");
            // Status defaults to 500 when absent and is read as an integer.
            var status = GetStatus(item);
            var message = GetString(item, "message");
            // A blank message falls back to a "title" property, so a body that carries only a
            // title still yields a message.
            if (string.IsNullOrWhiteSpace(message))
            {
                message = GetString(item, "title");
            }

            // Any status not listed, including the 500 default, becomes a plain ApiException.
            switch (status)
            {
                case HttpStatusCode.BadRequest:
                    exception = item.ToObject<BadRequestException>(ExceptionSerializer);
                    break;
                case HttpStatusCode.Forbidden:
                    // The type name matters only for 403, and it is compared case-insensitively.
                    if (type?.ToLowerInvariant() == "resourceoperationforbiddenexception")
                    {
                        exception = item.ToObject<ResourceOperationForbiddenException>(ExceptionSerializer);
                    }
                    else
                    {
                        exception = item.ToObject<ForbiddenException>(ExceptionSerializer);
                    }
                    break;
                case HttpStatusCode.NotFound:
                    exception = item.ToObject<NotFoundException>(ExceptionSerializer);
                    break;
                case HttpStatusCode.Unauthorized:
                    exception = item.ToObject<UnauthorizedException>(ExceptionSerializer);
                    break;
                default:
                    exception = item.ToObject<ApiException>(ExceptionSerializer);
                    break;
            }

            // When neither message nor title is set, the exception keeps the message that
            // deserialization gave it.
            if (!string.IsNullOrWhiteSpace(message))
            {
                MessageField.SetValue(exception, message);
            }

            // Falls back to "Exception" when the body names no type.
            exception.Type = !string.IsNullOrWhiteSpace(type) ? type : nameof(Exception);
            return exception;
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(Exception).IsAssignableFrom(objectType);
        }

        private static JsonSerializer CreateExceptionSerializer()
        {
            var settings = JsonConvertDefaultSettings.Create();
            // Replaces the default resolver, so dictionary keys are camel-cased here as well.
            settings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            // Removing this converter lets WriteJson and ReadJson run the serializer on exceptions
            // without calling themselves. First throws if the default settings hold no
            // ApiExceptionConverter.
            var converter = settings.Converters.First(c => c is ApiExceptionConverter);
            settings.Converters.Remove(converter);
            return JsonSerializer.Create(settings);
        }

        private static string GetExceptionType(JObject item, Exception exception)
        {
            var itemType = GetString(item, "type");
            return string.IsNullOrWhiteSpace(itemType)
                ? GenericTypeRegex.Replace(exception.GetType().Name, string.Empty)
                : itemType;
        }

        private static string GetString(JObject item, string propertyName)
        {
            string result = null;

            if (item.TryGetValue(propertyName, out JToken value))
            {
                result = value.Value<string>();
            }

            return result;
        }

        private static HttpStatusCode GetStatus(JObject item)
        {
            var result = HttpStatusCode.InternalServerError;
            if (item.TryGetValue("status", out JToken value))
            {
                result = (HttpStatusCode)value.Value<int>();
            }

            return result;
        }
    }
}
