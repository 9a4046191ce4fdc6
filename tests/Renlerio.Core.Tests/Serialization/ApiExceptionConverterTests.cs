/*
 * Checks how exceptions are written to JSON and read back under
 * JsonConvertDefaultSettings.Create(). Write serializes any exception and parses the text into a
 * JObject so that single properties can be inspected. Read deserializes text as ApiException. The
 * tests cover the written shape (camel-case names, a numeric status, runtime fields left out) and
 * how Read picks a concrete exception class from the status and type properties.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renlerio.Core.Exceptions;
using Renlerio.Core.Security;
using Renlerio.Core.Serialization;
using Renlerio.Core.Validation;
using Xunit;

namespace Renlerio.Core.Tests.Serialization
{
    public class ApiExceptionConverterTests
    {
        private static JObject Write(Exception exception)
        {
            return JObject.Parse(JsonConvert.SerializeObject(exception, JsonConvertDefaultSettings.Create()));
        }

        private static ApiException Read(string json)
        {
            return JsonConvert.DeserializeObject<ApiException>(json, JsonConvertDefaultSettings.Create());
        }

        [Fact]
        public void ThrownExceptionIsWrittenWithNumericStatusAndNoStackTrace()
        {
            Exception caught;
            // The exception is really thrown and caught, so it carries a stack trace that the
            // writer must still leave out.
            try
            {
                throw new NotFoundException("Order", 42);
            }
            catch (Exception exception)
            {
                caught = exception;
            }

            var json = Write(caught);

            Assert.Equal(string.Format(CoreStrings.EntityNotFound, "Order", 42), (string)json["message"]);
            Assert.Equal("NotFoundException", (string)json["type"]);
            // The status is written as a JSON integer, not as the HttpStatusCode name.
            Assert.Equal(JTokenType.Integer, json["status"].Type);
            Assert.Equal(404, (int)json["status"]);
            Assert.Equal("Order", (string)json["entityName"]);
            // The entity id 42 is written as the string "42".
            Assert.Equal("42", (string)json["id"]);
            // None of the runtime members of Exception reach the JSON.
            foreach (var hidden in new[] { "stackTrace", "data", "source", "hResult", "innerException" })
            {
                Assert.False(json.ContainsKey(hidden), hidden);
            }
        }

        [Fact]
        public void PlainExceptionIsWrittenAsServerErrorWithCombinedMessage()
        {
            // An exception that is not an API exception becomes status 500, and its message joins
            // the outer and inner messages with two spaces.
            var json = Write(new InvalidOperationException("outer", new Exception("inner")));

            Assert.Equal(500, (int)json["status"]);
            Assert.Equal("InvalidOperationException", (string)json["type"]);
            Assert.Equal("outer  inner", (string)json["message"]);
            Assert.False(json.ContainsKey("stackTraceString"));
            Assert.False(json.ContainsKey("className"));
        }

        [Fact]
        public void ReadGivesTheClassThatTheStatusNames()
        {
            // A written BadRequestException reads back as the same class, with its validation
            // errors still keyed by property.
            var badRequest = Assert.IsType<BadRequestException>(Read(Write(new BadRequestException("invalid", new ValidationState("Name is required.", "Name"))).ToString()));
            Assert.Equal("invalid", badRequest.Message);
            Assert.Equal(new[] { "Name is required." }, badRequest.Errors.ListPropertyErrors("Name"));

            // Status 401 alone selects UnauthorizedException, and 403 selects ForbiddenException.
            Assert.IsType<UnauthorizedException>(Read("{\"status\": 401, \"message\": \"who?\"}"));
            Assert.IsType<ForbiddenException>(Read("{\"status\": 403, \"type\": \"ForbiddenException\"}"));
            // The id reads back as the string "7" because it was written as a string.
            var notFound = Assert.IsType<NotFoundException>(Read(Write(new NotFoundException("Order", 7)).ToString()));
            Assert.Equal("7", notFound.Id);
            Assert.Equal(string.Format(CoreStrings.EntityNotFound, "Order", 7), notFound.Message);

            // A status with no dedicated class falls back to plain ApiException. With no message
            // property, its message comes from title, and it keeps the type and status.
            var other = Read("{\"status\": 409, \"title\": \"Conflict\", \"type\": \"ConflictException\"}");
            Assert.IsType<ApiException>(other);
            Assert.Equal("Conflict", other.Message);
            Assert.Equal("ConflictException", other.Type);
            Assert.Equal(System.Net.HttpStatusCode.Conflict, other.Status);
            // A JSON null inside an array reads as a null element instead of failing.
            Assert.Null(Assert.Single(JsonConvert.DeserializeObject<ApiException[]>("[null]", JsonConvertDefaultSettings.Create())));
        }

        [Fact]
        public void ForbiddenWithResourceTypeReadsResourceOperationAndPermission()
        {
            // A forbidden exception that carries a resource, an operation and a ScopePermission
            // reads back as ResourceOperationForbiddenException with all three, not as the plain
            // ForbiddenException.
            var written = Write(new ResourceOperationForbiddenException("orders", "Read", ScopePermission.Parse("orders:read")));

            var read = Assert.IsType<ResourceOperationForbiddenException>(Read(written.ToString()));

            Assert.Equal("orders", read.Resource);
            Assert.Equal("Read", read.Operation);
            Assert.Equal(ScopePermission.Parse("orders:read"), read.ScopePermission);
            Assert.Equal((string)written["message"], read.Message);
        }
    }
}
