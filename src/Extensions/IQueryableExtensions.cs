/*
 * Projects a query into Projection<T> wrappers, either limited to named properties or carrying
 * every public property. The public properties of each type are cached in a static lookup that
 * matches names ignoring case. When names are given, an expression tree builds a new T that holds
 * only those properties and passes it with the name list to the Projection constructor. The
 * selection therefore reaches the query provider as an expression.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Renlerio.Core.Models;

namespace Renlerio.Core.Extensions
{
    public static class IQueryableExtensions
    {
        private static readonly ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>> TypeCache = new ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>>();

        public static IQueryable<Projection<T>> Select<T>(this IQueryable<T> source, IEnumerable<string> properties)
        {
            Type type = typeof(T);

            if (!TypeCache.TryGetValue(type, out var propertyLookup))
            {
                propertyLookup = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).ToDictionary(p => p.Name, p => p, StringComparer.OrdinalIgnoreCase);
                TypeCache[type] = propertyLookup;
            }

            if (properties != null && properties.Any())
            {
                ParameterExpression parameter = Expression.Parameter(type, "x");
                ConstructorInfo projectionConstructor = typeof(Projection<>).MakeGenericType(type).GetConstructor(new[] { typeof(T), typeof(IEnumerable<string>) });

                if (projectionConstructor == null)
                    throw new Exception(string.Format(CoreStrings.QueryableItemTypeMustHaveDefaultConstructor, type.FullName));

                // The new T() node needs a parameterless constructor; Expression.New throws when T
                // has none.
                NewExpression newExpression = Expression.New(typeof(T));
                List<MemberAssignment> bindings = new List<MemberAssignment>(properties.Count());

                // Each requested name is matched ignoring case and binds the real property to the
                // source value, so ["name"] gives new T { Name = x.Name }; an unknown name throws.
                foreach (string propName in properties)
                {
                    if (propertyLookup.TryGetValue(propName, out PropertyInfo prop))
                    {
                        bindings.Add(Expression.Bind(prop, Expression.PropertyOrField(parameter, prop.Name)));
                    }
                    else
                    {
                        throw new Exception(string.Format(CoreStrings.PropertyDoesNotExistOnClass, propName, type.FullName));
                    }
                }

                MemberInitExpression memberInit = Expression.MemberInit(newExpression, bindings);
                // The caller's name list is embedded in the tree as a constant and passed to every
                // Projection the query creates.
                Expression<Func<T, Projection<T>>> lambda = Expression.Lambda<Func<T, Projection<T>>>(
                    Expression.New(projectionConstructor, memberInit, Expression.Constant(properties)),
                    parameter
                );

                return source.Select(lambda);
            }
            else
            {
                // With no names, each item is wrapped whole, together with all cached property
                // names.
                return source.Select(x => new Projection<T>(x, propertyLookup.Keys.ToArray()));
            }
        }

        public static IQueryable<Projection<T>> Select<T>(this IQueryable<T> source, params string[] properties)
        {
            // The cast picks the IEnumerable overload; without it, this call would bind to this
            // params overload again.
            return source.Select((IEnumerable<string>)properties);
        }
    }
}
