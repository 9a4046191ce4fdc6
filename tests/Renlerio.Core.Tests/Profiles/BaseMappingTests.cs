/*
 * Checks that the BaseMapping Mapster configuration turns every DateTime and nullable DateTime
 * into UTC when one object is adapted to another.
 */
using System;
using Mapster;
using Renlerio.Core.Profiles;
using Xunit;

namespace Renlerio.Core.Tests.Profiles
{
    public class BaseMappingTests
    {
        public class Source
        {
            public DateTime Created { get; set; }

            public DateTime Updated { get; set; }

            public DateTime? Deleted { get; set; }

            public DateTime? Archived { get; set; }
        }

        public class Target
        {
            public DateTime Created { get; set; }

            public DateTime Updated { get; set; }

            public DateTime? Deleted { get; set; }

            public DateTime? Archived { get; set; }
        }

        [Fact]
        public void EveryDateTimeIsMappedToUtc()
        {
            var config = new TypeAdapterConfig();
            // Applying BaseMapping to a fresh TypeAdapterConfig keeps the test independent of
            // global Mapster settings.
            config.Apply(new BaseMapping());
            var unspecified = new DateTime(2024, 3, 5, 13, 45, 0, DateTimeKind.Unspecified);
            var local = new DateTime(2024, 3, 5, 13, 45, 0, DateTimeKind.Local);

            var target = new Source { Created = unspecified, Updated = local, Deleted = unspecified, Archived = null }.Adapt<Target>(config);

            // An Unspecified value keeps its ticks and is only relabelled as UTC. A Local value is
            // converted, shifting its clock time by the machine's offset.
            Assert.Equal(DateTimeKind.Utc, target.Created.Kind);
            Assert.Equal(unspecified.Ticks, target.Created.Ticks);
            Assert.Equal(local.ToUniversalTime(), target.Updated);
            Assert.Equal(DateTimeKind.Utc, target.Updated.Kind);
            Assert.Equal(DateTimeKind.Utc, target.Deleted.Value.Kind);
            Assert.Equal(unspecified.Ticks, target.Deleted.Value.Ticks);
            // A null nullable DateTime stays null.
            Assert.Null(target.Archived);
        }
    }
}
