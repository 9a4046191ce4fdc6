/*
 * Checks ValidationState, which gathers error messages per property name while ignoring case.
 * Messages can be added or looked up by name, prefix, expression or ValidationResult. Order and
 * Address give the expressions a nested path to work with.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Renlerio.Core.Exceptions;
using Renlerio.Core.Validation;
using Xunit;

namespace Renlerio.Core.Tests.Validation
{
    public class ValidationStateTests
    {
        private class Order
        {
            public string Name { get; set; }

            public Address Address { get; set; }
        }

        private class Address
        {
            public string City { get; set; }
        }

        [Fact]
        public void AddsErrorsByPropertyPrefixExpressionAndResults()
        {
            // "Name" and "name" land under one key, so looking up "NAME" returns both messages.
            var state = new ValidationState("Required.", "Name");
            state.Add("Too short.", "name");
            // The prefix joins the result's member into "Address.City", the same key that the
            // expression x => x.Address.City gives.
            state.Add(new ValidationResult("Unknown.", new[] { "City" }), "Address");
            state.Add<Order>("Invalid.", x => x.Address.City);
            // A result with two members adds its message under each of them. Count counts
            // properties, not messages, so it is 4: Name, Address.City, Code and Zip.
            state.Add(new[] { new ValidationResult("Bad.", new[] { "Code", "Zip" }) });

            Assert.Equal(new[] { "Required.", "Too short." }, state.ListPropertyErrors("NAME"));
            Assert.Equal(new[] { "Unknown.", "Invalid." }, state.ListPropertyErrors<Order>(x => x.Address.City));
            Assert.True(state.HasPropertyErrors("zip"));
            Assert.False(state.HasPropertyErrors("Missing"));
            Assert.Empty(state.ListPropertyErrors("Missing"));
            // A prefix lookup by x => x.Address collects the nested City messages.
            Assert.Equal(new[] { "Unknown.", "Invalid." }, state.ListErrorsStartingWith<Order>(x => x.Address));
            Assert.Equal(4, state.Count);
        }

        [Fact]
        public void CopiesStayCaseInsensitive()
        {
            var state = new ValidationState("Required.", "Name");

            // Both the copy constructor and ForModel keep the case-insensitive lookup.
            var copy = new ValidationState(state);
            var typed = state.ForModel<Order>();

            Assert.True(copy.HasPropertyErrors("name"));
            Assert.True(typed.HasPropertyErrors("NAME"));
            Assert.Equal(new[] { "Required." }, typed.ListPropertyErrors(x => x.Name));
            Assert.Equal(new[] { "Required." }, typed.ListErrorsStartingWith(x => x.Name));
        }

        [Fact]
        public void ThrowBadRequestOnErrorsThrowsOnlyWithErrors()
        {
            // With no errors, nothing is thrown.
            new ValidationState().ThrowBadRequestOnErrors();

            // One message is filed under two properties. The thrown exception holds this same
            // instance, so its errors can be read under any case of the property name.
            var state = new ValidationState("Required.", "Name", "Code");
            var exception = Assert.Throws<BadRequestException>(() => state.ThrowBadRequestOnErrors());

            Assert.Same(state, exception.Errors);
            Assert.Equal(new[] { "Required." }, exception.Errors.ListPropertyErrors("code"));
        }
    }
}
