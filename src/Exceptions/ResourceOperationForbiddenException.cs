/*
 * Forbidden exception that can record which resource, operation and scope permission were
 * involved. The parameterless form uses the OperationForbidden text; the message-only and
 * inner-exception forms leave all three properties null. The remaining forms store them, either
 * formatting the message from them or taking a caller's message.
 */
using System;
using Renlerio.Core.Security;

namespace Renlerio.Core.Exceptions
{
    public sealed class ResourceOperationForbiddenException : ForbiddenException
    {
        public ResourceOperationForbiddenException()
            : base(CoreStrings.OperationForbidden)
        {
        }

        /// <summary>
        /// The message formats resource as {0}, operation as {1} and the scope permission's string
        /// form as {2}.
        /// </summary>
        public ResourceOperationForbiddenException(string resource, string operation, ScopePermission scopePermission)
            : base(string.Format(CoreStrings.ResourceOperationForbiddenScopePermissionIsRequired, resource, operation, scopePermission))
        {
            Resource = resource;
            Operation = operation;
            ScopePermission = scopePermission;
        }

        public ResourceOperationForbiddenException(string message, string resource, string operation, ScopePermission scopePermission)
            : base(message)
        {
            Resource = resource;
            Operation = operation;
            ScopePermission = scopePermission;
        }

        public ResourceOperationForbiddenException(string message, string resource, string operation, string scopePermission)
            : base(message)
        {
            Resource = resource;
            Operation = operation;
            // A null, empty or whitespace string leaves ScopePermission null rather than being
            // parsed.
            ScopePermission = !string.IsNullOrWhiteSpace(scopePermission) ? ScopePermission.Parse(scopePermission) : null;
        }

        public ResourceOperationForbiddenException(string message)
            : base(message)
        {
        }

        public ResourceOperationForbiddenException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public string Resource { get; set; }
        public string Operation { get; set; }
        public ScopePermission ScopePermission { get; set; }
    }
}
