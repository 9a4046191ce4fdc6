/*
 * Exception carrying HttpStatusCode.NotFound, optionally naming the missing entity and its id. The
 * entityName/id constructor builds its message from the EntityNotFound format with the entity name
 * as {0} and the id as {1}, then chains to the three-argument form, which also stores both.
 */
using System;
using System.Net;

namespace Renlerio.Core.Exceptions
{
    public sealed class NotFoundException : ApiException
    {
        public string EntityName { get; set; }

        public string Id { get; set; }

        public NotFoundException()
            : base(HttpStatusCode.NotFound)
        {
        }

        public NotFoundException(string entityName, object id)
            : this(string.Format(CoreStrings.EntityNotFound, entityName, id), entityName, id)
        {
        }

        public NotFoundException(string message, string entityName, object id)
            : base(message, HttpStatusCode.NotFound)
        {
            EntityName = entityName;
            // Id is kept as text, so a Guid or int id becomes its ToString form; null stays null.
            Id = id != null ? id.ToString() : null;
        }

        public NotFoundException(string message)
            : base(message, HttpStatusCode.NotFound)
        {
        }

        public NotFoundException(string message, Exception innerException)
            : base(message, HttpStatusCode.NotFound, innerException)
        {
        }
    }
}
