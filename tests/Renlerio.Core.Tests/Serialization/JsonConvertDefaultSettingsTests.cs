/*
 * Checks the serializer settings from JsonConvertDefaultSettings.Create() and the converters they
 * bring. These cover camel-cased names with nulls left out, and enums, Type, SemanticVersion and
 * ScopePermission written as strings. They also cover date-only values, projections, partial
 * record changes and the condensed GroupScopes form. Each test serializes with fresh settings and,
 * where it matters, deserializes again. CustomConfigure is static, so the test that sets it resets
 * it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renlerio.Core.DataAnnotations.Utilities;
using Renlerio.Core.Models;
using Renlerio.Core.Models.DataChanges;
using Renlerio.Core.Security;
using Renlerio.Core.Serialization;
using Renlerio.Core.Serialization.Converters;
using Xunit;

namespace Renlerio.Core.Tests.Serialization
{
    public class JsonConvertDefaultSettingsTests
    {
        public class Person
        {
            public string FirstName { get; set; }

            public Address Address { get; set; }
        }

        public class Address
        {
            public string City { get; set; }
        }

        /// <summary>
        /// Derives from Changes&lt;Person&gt; only to show that deserialization can build a
        /// subclass through its JObject constructor.
        /// </summary>
        public class PersonChanges : Changes<Person>
        {
            public PersonChanges(JObject fragment) : base(fragment)
            {
            }
        }

        /// <summary>
        /// Holds one property for each converted kind, so a single round trip covers them all;
        /// Notes stays null to check that nulls are dropped.
        /// </summary>
        private class Document
        {
            public string Title { get; set; }

            public string Notes { get; set; }

            public DataAction Action { get; set; }

            public Dictionary<string, int> Counts { get; set; }

            public Expander Expand { get; set; }

            public Type ValueType { get; set; }

            public SemanticVersion Version { get; set; }

            public ScopePermission Scope { get; set; }

            /// <summary>
            /// The attribute applies the date-only converter to this property alone.
            /// </summary>
            [JsonConverter(typeof(OnlyDateConverter))]
            public DateTime Day { get; set; }
        }

        [Fact]
        public void DefaultsCamelCaseAndConvertSimpleTypes()
        {
            var document = new Document
            {
                Title = "Report",
                Action = DataAction.Delete,
                Counts = new Dictionary<string, int> { ["FirstKey"] = 1 },
                Expand = new Expander { ["OwnerName"] = "Ann" },
                ValueType = typeof(int),
                Version = new SemanticVersion("1.2.3-beta.1+build.5"),
                Scope = ScopePermission.Parse("orders:read"),
                Day = new DateTime(2024, 3, 5, 13, 45, 0)
            };

            var json = JObject.Parse(JsonConvert.SerializeObject(document, JsonConvertDefaultSettings.Create()));

            Assert.Equal("Report", (string)json["title"]);
            // The null Notes property is not written at all.
            Assert.False(json.ContainsKey("notes"));
            Assert.Equal("Delete", (string)json["action"]);
            // Plain dictionary keys keep their case, but Expander keys are camel-cased.
            Assert.Equal(1, (int)json["counts"]["FirstKey"]);
            Assert.Equal("Ann", (string)json["expand"]["ownerName"]);
            // A Type is written by its short name, and reading it back gives typeof(int) again.
            Assert.Equal("Int32", (string)json["valueType"]);
            Assert.Equal("1.2.3-beta.1+build.5", (string)json["version"]);
            Assert.Equal("orders:read", (string)json["scope"]);
            // The time of day is dropped, and the date is written as year/month/day with slashes.
            Assert.Equal("2024/03/05", (string)json["day"]);

            var read = JsonConvert.DeserializeObject<Document>(json.ToString(), JsonConvertDefaultSettings.Create());

            Assert.Equal(typeof(int), read.ValueType);
            Assert.Equal("1.2.3-beta.1+build.5", read.Version.ToString());
            Assert.Equal(ScopePermission.Parse("orders:read"), read.Scope);
            Assert.Equal(new DateTime(2024, 3, 5), read.Day);
            Assert.Equal(DataAction.Delete, read.Action);
            // An empty version string reads as null, while a version that lacks its patch part
            // throws FormatException.
            Assert.Null(JsonConvert.DeserializeObject<Document>("{\"version\": \"\"}", JsonConvertDefaultSettings.Create()).Version);
            Assert.Throws<FormatException>(() => new SemanticVersion("1.2"));

            // The current culture is switched to German and restored in finally, to show that the
            // date format does not follow the culture.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal("\"2024/03/05\"", JsonConvert.SerializeObject(new DateTime(2024, 3, 5), new OnlyDateConverter()));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ProjectionKeysAreCamelCased()
        {
            var person = new Person { FirstName = "Ann" };

            // A projection writes only the listed property, with its name camel-cased.
            var json = JsonConvert.SerializeObject(new Projection<Person>(person, new[] { "FirstName" }), JsonConvertDefaultSettings.Create());

            Assert.Equal("{\"firstName\":\"Ann\"}", json);
        }

        [Fact]
        public void CustomConfigureIsAppliedLast()
        {
            try
            {
                // CustomConfigure runs after the defaults, so it can turn null writing back on.
                JsonConvertDefaultSettings.CustomConfigure = settings => settings.NullValueHandling = NullValueHandling.Include;

                Assert.Equal(NullValueHandling.Include, JsonConvertDefaultSettings.Create().NullValueHandling);
            }
            finally
            {
                // Resetting the hook gives later tests the default settings; because the hook is
                // static, the assembly runs its tests one at a time.
                JsonConvertDefaultSettings.CustomConfigure = null;
            }
        }

        [Fact]
        public void PartialRecordChangeRoundTripsItsChanges()
        {
            var fragment = JObject.Parse("{\"FirstName\": \"Ann\", \"Address\": {\"City\": \"Oslo\"}}");
            // The fragment uses the model's Pascal-case names.
            var change = new PartialRecordChange<Person>(DataAction.Update, new Changes<Person>(fragment));

            var json = JsonConvert.SerializeObject(change, JsonConvertDefaultSettings.Create());

            // When written, the fragment's names are camel-cased at every depth, and the data
            // action appears as a string.
            Assert.True(JToken.DeepEquals(
                JObject.Parse("{\"dataAction\": \"Update\", \"model\": {\"firstName\": \"Ann\", \"address\": {\"city\": \"Oslo\"}}}"),
                JObject.Parse(json)));
            // Serializing leaves the original fragment unchanged.
            Assert.Equal("Oslo", (string)fragment["Address"]["City"]);

            var read = JsonConvert.DeserializeObject<PartialRecordChange<Person>>(json, JsonConvertDefaultSettings.Create());

            Assert.Equal(DataAction.Update, read.DataAction);
            // Reading turns the names back into the model's Pascal case, so the fragment
            // round-trips exactly; PersonChanges shows the same for a subclass.
            Assert.True(JToken.DeepEquals(fragment, read.Model.Fragment));
            var personChanges = JsonConvert.DeserializeObject<PersonChanges>("{\"firstName\": \"Ann\"}", JsonConvertDefaultSettings.Create());
            Assert.Equal("Ann", (string)personChanges.Fragment["FirstName"]);
        }

        [Fact]
        public void GroupScopesConverterWritesEachScopeOnce()
        {
            var first = Guid.NewGuid();
            var second = Guid.NewGuid();
            // "users" appears in both groups, so the condensed form has a repeat to remove.
            var groupScopes = new GroupScopes(new Dictionary<Guid, IEnumerable<string>>
            {
                [first] = new[] { "orders:read", "users" },
                [second] = new[] { "users", "invoices:create" }
            });

            var json = JsonConvert.SerializeObject(groupScopes, new GroupScopesConverter());
            var condensed = JObject.Parse(json);
            var read = JsonConvert.DeserializeObject<GroupScopes>(json, new GroupScopesConverter());

            // Scopes lists each distinct scope once, in first-seen order, and each group's lookup
            // holds indexes into that list. The second group's "users" and "invoices:create" are
            // at 1 and 2.
            Assert.Equal(new[] { "orders:read", "users", "invoices:create" }, condensed["Scopes"].Values<string>());
            Assert.Equal(new[] { 1, 2 }, condensed["GroupScopeLookup"][second.ToString()].Values<int>());
            Assert.Equal(groupScopes.Keys, read.Keys);
            // Reading expands the indexes back into scopes; both sides are sorted because the
            // order within a group is not part of the check.
            Assert.All(groupScopes, g => Assert.Equal(g.Value.OrderBy(s => s), read[g.Key].OrderBy(s => s)));
        }
    }
}
