/*
 * Exercises several small helpers in one test: combining nested exception messages, get-or-create
 * dictionary entries, DistinctBy, adding properties to an ExpandoObject, and path normalisation.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using Renlerio.Core.Extensions;
using Renlerio.Core.IO;
using Renlerio.Core.Models;
using Xunit;

namespace Renlerio.Core.Tests.Extensions
{
    public class SmallExtensionsTests
    {
        [Fact]
        public void SmallExtensionsDoTheirOneThing()
        {
            var exception = new Exception("outer", new InvalidOperationException("middle", new ArgumentException("inner")));
            // Messages run from outer to inner with two spaces between each.
            Assert.Equal("outer  middle  inner", exception.GetCombinedMessage());

            var lists = new Dictionary<string, List<int>>();
            lists.GetOrCreateEntry("a").Add(1);
            // The second call returns the same list, so both values land in one entry.
            lists.GetOrCreateEntry("a").Add(2);
            Assert.Equal(new[] { 1, 2 }, lists["a"]);

            var firsts = IEnumerableExtensions.DistinctBy(new[] { "apple", "avocado", "banana" }, s => s[0]);
            // The first item per key is kept; avocado shares 'a' with apple and is dropped.
            Assert.Equal(new[] { "apple", "banana" }, firsts);

            var expando = new ExpandoObject();
            expando.AddProperty("Name", "Ann");
            // AddProperties overwrites an existing property, so Name becomes Bob.
            expando.AddProperties(new Expander { ["Name"] = "Bob", ["Age"] = 42 });
            dynamic person = expando;
            Assert.Equal("Bob", person.Name);
            Assert.Equal(42, person.Age);

            var separator = Path.DirectorySeparatorChar;
            // Both slash kinds become the platform separator.
            Assert.Equal($"a{separator}b{separator}c", PathEx.Normalize("a/b\\c"));
        }
    }
}
