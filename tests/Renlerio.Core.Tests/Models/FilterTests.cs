/*
 * Checks the Dynamic LINQ text that FilterDescriptor and SortDescriptor produce, and that unsafe
 * column names or operations are refused. It also checks that filter values are normalised when
 * assigned, and how PagedFilter and PagedList report attributes and totals.
 */
using System;
using System.Collections.Generic;
using Renlerio.Core.Extensions;
using Renlerio.Core.Models;
using Xunit;

namespace Renlerio.Core.Tests.Models
{
    public class FilterTests
    {
        [Fact]
        public void DescriptorsGiveDynamicLinqText()
        {
            // Text operations become method calls on the column, with the value as parameter @0,
            // and a leading ! negates them. Dotted columns pass through as member paths, and
            // comparison operators go between the column and the parameter.
            Assert.Equal("Name.Contains(@0)", new FilterDescriptor { Column = "Name", Operation = "contains" }.ToString());
            Assert.Equal("!Name.Contains(@0)", new FilterDescriptor { Column = "Name", Operation = "notcontains" }.ToString());
            Assert.Equal("Address.City.StartsWith(@0)", new FilterDescriptor { Column = "Address.City", Operation = "startswith" }.ToString());
            Assert.Equal("Name == @0", new FilterDescriptor { Column = "Name", Operation = "=" }.ToString());
            Assert.Equal("Age >= @0", new FilterDescriptor { Column = "Age", Operation = ">=" }.ToString());
            // The selector gets an upper-case first letter, so "name" becomes "Name", followed by
            // DESC or ASC.
            Assert.Equal("Name DESC", new SortDescriptor { Selector = "name", Descending = true }.ToString());
            Assert.Equal("Age ASC", new SortDescriptor { Selector = "age" }.ToString());
        }

        [Fact]
        public void SortDescriptorWithoutSelectorThrows()
        {
            // With no selector, ToString throws NullReferenceException instead of an argument
            // error.
            Assert.Throws<NullReferenceException>(() => new SortDescriptor { Descending = true }.ToString());
        }

        /// <summary>
        /// Each row covers one refusal: a quote in the column, a null column, and an operation that
        /// carries extra expression text.
        /// </summary>
        [Theory]
        [InlineData("Name'", "=")]
        [InlineData(null, "=")]
        [InlineData("Name", "= 1 or (true")]
        public void UnsafeColumnOrOperationThrows(string column, string operation)
        {
            Assert.Throws<ArgumentException>(() => new FilterDescriptor { Column = column, Operation = operation }.ToString());
        }

        [Fact]
        public void ValuesAreNormalised()
        {
            var id = Guid.NewGuid();

            // A string holding a GUID is stored as a Guid, a DateTime keeps only its date part,
            // and other strings stay as given.
            Assert.Equal(id, new FilterDescriptor { Value = id.ToString() }.Value);
            Assert.Equal(new DateTime(2024, 3, 5), new FilterDescriptor { Value = new DateTime(2024, 3, 5, 13, 45, 0) }.Value);
            Assert.Equal("Ann", new FilterDescriptor { Value = "Ann" }.Value);
        }

        [Fact]
        public void PagedFilterHasAttributesOnlyWithANamedAttribute()
        {
            // A null filter gives false instead of throwing.
            Assert.False(((IPagedFilter)null).HasAttributes());
            Assert.False(new PagedFilter().HasAttributes());
            // Empty and whitespace-only names do not count, but one non-blank name is enough.
            Assert.False(new PagedFilter { Attributes = new List<string> { "", " " } }.HasAttributes());
            Assert.True(new PagedFilter { Attributes = new List<string> { "", "name" } }.HasAttributes());

            // PagedList keeps the total count it is given, separate from the number of items on
            // the page.
            var page = new PagedList<string>(new List<string> { "a", "b" }, 10);
            Assert.Equal(10, page.TotalCount);
            Assert.Equal(2, page.Data.Count);
        }
    }
}
