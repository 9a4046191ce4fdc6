/*
 * Mapster registration that maps every DateTime and nullable DateTime to UTC. Values of
 * unspecified kind are labelled UTC without shifting their clock time. Local values are converted
 * with ToUniversalTime. Nulls stay null. Overrides of Register keep these rules only if they call
 * the base.
 */
using Mapster;
using System;
using System.Linq.Expressions;

namespace Renlerio.Core.Profiles
{
    public class BaseMapping : IRegister
    {
        public virtual void Register(TypeAdapterConfig config)
        {
            MapDateTime(config);
        }

        private static void MapDateTime(TypeAdapterConfig config)
        {
            config
                .NewConfig<DateTime, DateTime>()
                .MapWith(s => s.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(s, DateTimeKind.Utc) : s.ToUniversalTime());

            config
                .NewConfig<DateTime?, DateTime?>()
                .MapWith(s => s == null ? null : new DateTime?((s.Value.Kind == DateTimeKind.Unspecified) ? DateTime.SpecifyKind(s.Value, DateTimeKind.Utc) : s.Value.ToUniversalTime()));
        }
    }


}
