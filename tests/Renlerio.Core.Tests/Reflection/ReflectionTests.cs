/*
 * Checks the expression helpers that turn member-access lambdas into property names and paths. It
 * also checks the PropertyCache, TypeCache and ExpandedPropertyInfo lookups for properties,
 * interfaces, type names and generic arguments.
 */
using System.Collections.Generic;
using Renlerio.Core.Cache;
using Renlerio.Core.Extensions;
using Renlerio.Core.Reflection;
using System;
using System.Linq.Expressions;
using Xunit;

namespace Renlerio.Core.Tests.Reflection
{
    public class ReflectionTests
    {
        public class Order
        {
            public Customer Customer { get; set; }

            public List<Line> Lines { get; set; }

            public object Value { get; set; }
        }

        public class Customer
        {
            public Address Address { get; set; }
        }

        public class Address
        {
            public string City { get; set; }
        }

        public class Line
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// Hides Order.Value with a different type, so a lookup on SpecialOrder must choose the
        /// derived declaration.
        /// </summary>
        public class SpecialOrder : Order
        {
            public new string Value { get; set; }
        }

        /// <summary>
        /// Implements the same generic interface twice, to show how interfaces are keyed.
        /// </summary>
        public class Rank : IComparable<int>, IComparable<string>
        {
            public int CompareTo(int other) => 0;

            public int CompareTo(string other) => 0;
        }

        /// <summary>
        /// Lets a lambda be written with Order inferred, then passes it on as an untyped
        /// LambdaExpression.
        /// </summary>
        private static LambdaExpression Path<TValue>(Expression<Func<Order, TValue>> expression) => expression;

        [Fact]
        public void PropertyNamesAndPathsFollowTheExpression()
        {
            Assert.Equal("Customer.Address.City", Path(x => x.Customer.Address.City).GetPropertyName());
            // An indexer with a constant becomes a bracketed index in the name and a separate
            // segment in the path.
            Assert.Equal("Lines[0].Name", Path(x => x.Lines[0].Name).GetPropertyName());
            Assert.Equal("Value", Path<object>(x => x.Value).GetPropertyName());
            Assert.Equal(new[] { "Customer", "Address", "City" }, Path(x => x.Customer.Address.City).GetPropertyPath());
            Assert.Equal(new[] { "Lines", "0", "Name" }, Path(x => x.Lines[0].Name).GetPropertyPath());
            // A null lambda gives null instead of throwing.
            Assert.Null(((LambdaExpression)null).GetPropertyName());
        }

        [Fact]
        public void CachesFindPropertiesAndTypes()
        {
            // The lookup ignores case, and on SpecialOrder it returns the hiding string property,
            // not the inherited object one.
            Assert.Equal(typeof(string), PropertyCache.GetProperty(typeof(SpecialOrder), "value").PropertyType);
            Assert.Equal(typeof(object), PropertyCache.GetProperty(typeof(Order), "Value").PropertyType);
            Assert.Equal(typeof(Customer), PropertyCache.GetProperty<Order>(x => x.Customer).PropertyType);
            // An unknown property name gives null.
            Assert.Null(PropertyCache.GetProperty(typeof(Order), "Missing"));
            // Interfaces are keyed by their generic definition name, so IComparable<int> and
            // IComparable<string> share the key IComparable`1.
            Assert.Contains("IComparable`1", PropertyCache.GetInterfaces(typeof(Rank)).Keys);
            // Type names are framework names matched regardless of case, so the C# keyword int is
            // not found.
            Assert.Equal(typeof(int), TypeCache.GetType("int32"));
            Assert.Equal(typeof(string), TypeCache.GetType("String"));
            Assert.Null(TypeCache.GetType("int"));

            // ExpandedType gives the full declared type and its generic arguments separately.
            var lines = new ExpandedPropertyInfo(typeof(Order).GetProperty(nameof(Order.Lines)));
            Assert.Equal(new[] { typeof(Line) }, lines.ExpandedType.GenericArguments);
            Assert.Equal(typeof(List<Line>), lines.ExpandedType.Type);
        }
    }
}
