/*
 * Checks the Select extension, which turns queryable objects into Projection dictionaries keyed by
 * property name. It covers named and unnamed selection, case-insensitive keys, writes that reach
 * the original object, and errors for unknown names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlerio.Core.Extensions;
using Renlerio.Core.Models;
using Xunit;

namespace Renlerio.Core.Tests.Models
{
    public class ProjectionTests
    {
        public class Person
        {
            public string Name { get; set; }

            public int Age { get; set; }

            public string Email { get; set; }
        }

        /// <summary>
        /// Static and shared by every test here, so any test that changes an entry must put it
        /// back.
        /// </summary>
        private static readonly List<Person> People = new List<Person>
        {
            new Person { Name = "Ann", Age = 31, Email = "ann@example.com" },
            new Person { Name = "Bob", Age = 42, Email = "bob@example.com" }
        };

        [Fact]
        public void SelectProjectsJustTheNamedProperties()
        {
            // Names match regardless of case, but the keys come back in the property's own casing
            // and in the order asked.
            var projections = People.AsQueryable().Select("name", "Age").ToList();

            Assert.Equal(2, projections.Count);
            Assert.Equal(new[] { "Name", "Age" }, projections[0].Select(p => p.Key));
            Assert.Equal(new object[] { "Bob", 42 }, projections[1].Select(p => p.Value));
            Assert.Equal("Ann", projections[0]["NAME"]);
            Assert.False(projections[0].ContainsKey("Email"));
            Assert.False(projections[0].TryGetValue("Email", out _));
            // A property that was not selected behaves as absent even though the object has it:
            // ContainsKey and TryGetValue are false and the indexer throws.
            Assert.Throws<KeyNotFoundException>(() => projections[0]["Email"]);

            // Writing through the projection sets the property on the original Person, so the new
            // value shows in both places.
            projections[0]["age"] = 32;

            Assert.Equal(32, projections[0].Original.Age);
            Assert.Equal(32, projections[0]["Age"]);
        }

        [Fact]
        public void SelectWithoutNamesGivesEveryPropertyOfThePerson()
        {
            var projection = People.AsQueryable().Select().First();

            // With no names, every public property is included in declaration order, and the
            // projection wraps the same instance, not a copy.
            Assert.Equal(new[] { "Name", "Age", "Email" }, projection.Keys);
            Assert.Same(People[0], projection.Original);

            // Remove and then Add of a known property keeps three keys, and Add writes the value
            // into the shared People entry.
            projection.Remove("email");
            projection.Add("Email", "ann@example.org");

            Assert.Equal("ann@example.org", People[0].Email);
            Assert.Equal(3, projection.Count);
            // Restores the shared entry for other tests.
            People[0].Email = "ann@example.com";
        }

        [Fact]
        public void UnknownNamesThrow()
        {
            // An unknown name throws a plain Exception whose CoreStrings message holds the name
            // and the type's full name. Add with an unknown key throws ArgumentException instead.
            var select = Assert.Throws<Exception>(() => People.AsQueryable().Select("Name", "Salary"));
            Assert.Equal(string.Format(CoreStrings.PropertyDoesNotExistOnClass, "Salary", typeof(Person).FullName), select.Message);

            var projection = new Projection<Person>(new Person(), new[] { "Name" });
            Assert.Throws<ArgumentException>(() => projection.Add("Salary", 1));
        }
    }
}
