/*
 * Checks the custom DataAnnotations attributes through the standard Validator. Product carries the
 * single-value attributes, with defaults that pass them all; Range carries the attributes that
 * compare against sibling properties. Validate runs every attribute on all properties and wraps
 * the results in a ValidationState keyed by property name. Each test can then read the messages
 * for each property and count them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Renlerio.Core.DataAnnotations;
using Renlerio.Core.Validation;
using Xunit;

namespace Renlerio.Core.Tests.Validation
{
    public class ValidationAttributeTests
    {
        private class Product
        {
            [GreaterThan(0)]
            public int Quantity { get; set; } = 1;

            [GreaterThanOrEqualTo(0.0)]
            public double Price { get; set; }

            [LessThan(10)]
            public int? Rank { get; set; }

            [LessThanOrEqualTo(100)]
            public int Discount { get; set; }

            [MustBeGuid]
            public string ExternalId { get; set; } = Guid.NewGuid().ToString();

            [NotGuid]
            public string Code { get; set; } = "ABC";

            [NotNumeric]
            public string Name { get; set; } = "Chair";

            [RequiredNonEmpty]
            public List<string> Tags { get; set; } = new List<string> { "wood" };

            [ReservedValues(new[] { "admin", "root" })]
            public string Owner { get; set; } = "ann";

            [UriSegment]
            public string Slug { get; set; } = "oak-chair-2";

            [DoesNotContainCharacters("<>")]
            public string Title { get; set; } = "Oak chair";

            [EntityIdRegularExpression("_.")]
            public string Sku { get; set; } = "OAK_1.2";

            [EmailAddressDelimited(";")]
            public string Contacts { get; set; } = "ann@example.com;bob@example.org";

            [ForceOther("Name")]
            public string Category { get; set; }
        }

        private class Range
        {
            public int? Min { get; set; }

            [GreaterThanProperty("Min")]
            public int? Max { get; set; }

            [LessThanOrEqualToProperty("Max")]
            public int? Typical { get; set; }

            public int PackSize { get; set; } = 2;

            public int BoxSize { get; set; } = 4;

            [DivisibleByProperty("PackSize", "BoxSize")]
            public int Total { get; set; } = 8;

            public string Kind { get; set; }

            [RequiredIf("Kind", "Company")]
            public string CompanyName { get; set; }

            public string Email { get; set; }

            [RequiredIfNotNull("Email")]
            public string EmailName { get; set; }
        }

        private static ValidationState Validate(object model)
        {
            var results = new List<ValidationResult>();
            // validateAllProperties must be true; without it, only Required-style attributes run.
            Validator.TryValidateObject(model, new ValidationContext(model), results, true);
            return new ValidationState(results);
        }

        [Fact]
        public void ValueAttributesPassValidValues()
        {
            // The defaults satisfy every attribute; Category is null, and ForceOther adds no error
            // for it.
            Assert.Empty(Validate(new Product()));
        }

        [Fact]
        public void ValueAttributesFailWithTheirMessages()
        {
            // Each property is set to break only its own attribute once, so every key gets one
            // message, 13 in all; Category stays unset.
            var product = new Product
            {
                Quantity = 0,
                Price = -0.5,
                Rank = 10,
                Discount = 101,
                ExternalId = "not-a-guid",
                Code = Guid.NewGuid().ToString(),
                Name = "12.5",
                Tags = new List<string>(),
                Owner = "admin",
                Slug = "Oak Chair",
                Title = "<b>Oak</b>",
                Sku = "OAK-1",
                Contacts = "ann@example.com;bob"
            };

            var state = Validate(product);

            // Boundary values fail: 0 is not greater than 0, 10 is not less than 10, and 101 is
            // over 100.
            Assert.Equal(string.Format(CoreStrings.MustBeGreaterThan, "Quantity", 0), Assert.Single(state["Quantity"]));
            Assert.Equal(string.Format(CoreStrings.MustBeGreaterThanOrEqualTo, "Price", 0.0), Assert.Single(state["Price"]));
            Assert.Equal(string.Format(CoreStrings.MustBeLessThan, "Rank", 10), Assert.Single(state["Rank"]));
            Assert.Equal(string.Format(CoreStrings.MustBeLessThanOrEqualTo, "Discount", 100), Assert.Single(state["Discount"]));
            Assert.Equal(string.Format(CoreStrings.MustBeGuid, "ExternalId"), Assert.Single(state["ExternalId"]));
            Assert.Equal(string.Format(CoreStrings.CannotBeGuid, "Code"), Assert.Single(state["Code"]));
            // A decimal value such as "12.5" counts as numeric and is rejected.
            Assert.Equal("Name cannot be a numeric value.", Assert.Single(state["Name"]));
            Assert.Equal(string.Format(CoreStrings.RequiredNonEmpty, "Tags"), Assert.Single(state["Tags"]));
            // The reserved-value message does not name the property.
            Assert.Equal(CoreStrings.ReservedValue, Assert.Single(state["Owner"]));
            // A space and capital letters break the URI segment rule; only the count of messages
            // is checked.
            Assert.Single(state["Slug"]);
            Assert.Equal(string.Format(CoreStrings.DoesNotContainCharacters, "<>"), Assert.Single(state["Title"]));
            // The entity id rule allows letters, digits and the characters given to the attribute,
            // so the hyphen fails.
            Assert.Equal("The value can only contain ^[a-zA-Z0-9_.]*$", Assert.Single(state["Sku"]));
            // One bad address in the ';'-separated list fails the whole value.
            Assert.Equal("Contacts has invalid email address(es).", Assert.Single(state["Contacts"]));
            Assert.Equal(13, state.Count);
        }

        [Fact]
        public void ComparisonsLetNullPassAndRejectOtherTypes()
        {
            // Null values pass the comparison and Guid rules, and a blank Code is not treated as a
            // Guid.
            Assert.Empty(Validate(new Product { Rank = null, ExternalId = null, Code = " " }));
            // A value that is not numeric throws instead of failing, while other numeric types
            // such as long and decimal are compared, so 10.5 is not less than 10.
            Assert.Throws<ArgumentException>(() => new GreaterThanAttribute(0).IsValid(new object()));
            Assert.True(new GreaterThanAttribute(0).IsValid(5L));
            Assert.False(new LessThanAttribute(10).IsValid(10.5m));
        }

        [Fact]
        public void PropertyAttributesCompareWithTheirSiblings()
        {
            // Typical equal to Max passes the or-equal rule.
            Assert.Empty(Validate(new Range { Min = 1, Max = 5, Typical = 5 }));
            // A null Max passes both comparisons that involve it.
            Assert.Empty(Validate(new Range { Min = 1, Max = null, Typical = 3 }));

            // Max 5 is not greater than Min 5, Typical 6 exceeds Max 5, and Total 6 divides by
            // PackSize 2 but not by BoxSize 4, giving three errors.
            var state = Validate(new Range { Min = 5, Max = 5, Typical = 6, Total = 6 });

            Assert.Equal(string.Format(CoreStrings.MustBeGreaterThan, "Max", "Min"), Assert.Single(state["Max"]));
            Assert.Equal(string.Format(CoreStrings.MustBeLessThanOrEqualTo, "Typical", "Max"), Assert.Single(state["Typical"]));
            Assert.Equal(string.Format(CoreStrings.IsDivisible, "Total", "PackSize, BoxSize"), Assert.Single(state["Total"]));
            Assert.Equal(3, state.Count);
        }

        [Fact]
        public void RequiredIfOnlyWhenTheOtherPropertyMatches()
        {
            // RequiredIf applies only when Kind equals "Company", and RequiredIfNotNull applies
            // only when Email has a value.
            Assert.Empty(Validate(new Range { Kind = "Person" }));
            Assert.Empty(Validate(new Range { Kind = "Company", CompanyName = "Acme", Email = "ann@example.com", EmailName = "Ann" }));

            // Both conditions hold and both targets are missing, so each target gets the plain "is
            // required." message.
            var state = Validate(new Range { Kind = "Company", Email = "ann@example.com" });

            Assert.Equal("CompanyName is required.", Assert.Single(state["CompanyName"]));
            Assert.Equal("EmailName is required.", Assert.Single(state["EmailName"]));
            Assert.Equal(2, state.Count);
        }
    }
}
