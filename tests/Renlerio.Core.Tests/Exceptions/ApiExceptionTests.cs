/*
 * Checks that each API exception type carries its HTTP status, builds its message from CoreStrings
 * and exposes its details. It also checks that BadRequestException variants collect property
 * errors given by name, name list, lambda or ValidationState.
 */
using System;
using System.Net;
using Renlerio.Core.Exceptions;
using Renlerio.Core.Security;
using Renlerio.Core.Validation;
using Xunit;

namespace Renlerio.Core.Tests.Exceptions
{
    public class ApiExceptionTests
    {
        private class Order
        {
            public string Name { get; set; }
        }

        [Fact]
        public void ExceptionsCarryTheirStatusAndDetails()
        {
            // The id goes in as the int 42 and comes out as the string "42".
            var notFound = new NotFoundException("Order", 42);
            Assert.Equal(HttpStatusCode.NotFound, notFound.Status);
            Assert.Equal(string.Format(CoreStrings.EntityNotFound, "Order", 42), notFound.Message);
            Assert.Equal("Order", notFound.EntityName);
            Assert.Equal("42", notFound.Id);

            Assert.Equal(HttpStatusCode.Forbidden, new ForbiddenException().Status);
            Assert.Equal(CoreStrings.OperationForbidden, new ForbiddenException().Message);
            Assert.Equal(HttpStatusCode.Unauthorized, new UnauthorizedException().Status);
            Assert.Equal(CoreStrings.AccountNotAuthenticated, new UnauthorizedException().Message);
            // The parameterless constructor defaults to 500.
            Assert.Equal(HttpStatusCode.InternalServerError, new ApiException().Status);

            var inner = new InvalidOperationException("inner");
            var conflict = new ApiException("conflict", HttpStatusCode.Conflict, inner);
            Assert.Equal(HttpStatusCode.Conflict, conflict.Status);
            Assert.Same(inner, conflict.InnerException);

            // Resource, operation and the parsed permission fill the message's {0}, {1} and {2}.
            var forbidden = new ResourceOperationForbiddenException("orders", "Read", ScopePermission.Parse("orders:read"));
            Assert.Equal(HttpStatusCode.Forbidden, forbidden.Status);
            Assert.Equal(string.Format(CoreStrings.ResourceOperationForbiddenScopePermissionIsRequired, "orders", "Read", "orders:read"), forbidden.Message);
            // With the four-argument form and a whitespace permission text, ScopePermission stays
            // null instead of being parsed.
            Assert.Null(new ResourceOperationForbiddenException("denied", "orders", "Read", " ").ScopePermission);
        }

        [Fact]
        public void BadRequestExceptionsHoldTheirErrors()
        {
            var single = new BadRequestException("Name is required.", "Name");
            Assert.Equal(HttpStatusCode.BadRequest, single.Status);
            // The error is registered under "Name" but looked up as "name", so the lookup is
            // expected to ignore case.
            Assert.Equal(new[] { "Name is required." }, single.Errors.ListPropertyErrors("name"));
            Assert.Equal("Name is required.", single.Message);

            // One message is listed under several properties, so Code has it as well as Name.
            var several = new BadRequestException("Too long.", new[] { "Name", "Code" });
            Assert.True(several.Errors.HasPropertyErrors("Code"));

            // The lambda x => x.Name names the property Name.
            var typed = new BadRequestException<Order>("Name is required.", x => x.Name);
            Assert.Equal(HttpStatusCode.BadRequest, typed.Status);
            Assert.Equal(new[] { "Name is required." }, typed.Errors.ListPropertyErrors(x => x.Name));

            var fromState = new BadRequestException<Order>(new ValidationState("Bad.", "Name"));
            Assert.Equal(new[] { "Bad." }, fromState.Errors.ListPropertyErrors(x => x.Name));
            // Built from a message and an inner exception, it records no property errors.
            Assert.Empty(new BadRequestException<Order>("failed", new Exception()).Errors);
        }
    }
}
