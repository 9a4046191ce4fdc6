/*
 * Defines a 400 Bad Request exception that can carry a ValidationState of errors, plus a generic
 * variant tied to a model type. Convenience constructors build a ValidationState from a message
 * and property names, then store it through the constructor that takes a state. The generic
 * variant keeps a ValidationState<TModel> in the same base property, converting non-generic states
 * with ForModel<TModel>. Constructors taking only a message, an inner exception, or nothing leave
 * Errors null, except the generic inner-exception one.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net;
using Renlerio.Core.Extensions;
using Renlerio.Core.Validation;

namespace Renlerio.Core.Exceptions
{
    /// <summary>
    /// Signals a 400, carrying the validation errors that caused it.
    /// </summary>
    public class BadRequestException : ApiException
    {
        public BadRequestException()
            : base(HttpStatusCode.BadRequest)
        {
        }

        /// <summary>
        /// Passes the error message both to the exception itself and to the new ValidationState.
        /// </summary>
        public BadRequestException(string errorMessage, string propertyName)
            : this(errorMessage, new ValidationState(errorMessage, propertyName))
        {
        }

        public BadRequestException(string errorMessage, IEnumerable<string> propertyNames)
            : this(errorMessage, new ValidationState(errorMessage, propertyNames))
        {
        }

        public BadRequestException(string message)
            : base(message, HttpStatusCode.BadRequest)
        {
        }

        public BadRequestException(ValidationState errors)
            : base(HttpStatusCode.BadRequest)
        {
            Errors = errors;
        }

        public BadRequestException(string message, ValidationState errors)
            : base(message, HttpStatusCode.BadRequest)
        {
            Errors = errors;
        }

        public BadRequestException(string message, Exception innerException)
            : base(message, HttpStatusCode.BadRequest, innerException)
        {
        }

        public ValidationState Errors { get; set; }
    }

    public class BadRequestException<TModel> : BadRequestException
    {
        public BadRequestException() { }

        public BadRequestException(string errorMessage, string propertyName) : base(errorMessage, propertyName)
        {
            // Reads through base.Errors because the base constructor stored a non-generic
            // ValidationState, which the cast in this class's getter would reject;
            // ForModel<TModel> converts it before storing.
            Errors = base.Errors.ForModel<TModel>();
        }

        public BadRequestException(string errorMessage, IEnumerable<string> propertyNames) : base(errorMessage, propertyNames)
        {
            Errors = base.Errors.ForModel<TModel>();
        }

        public BadRequestException(string message) : base(message)
        {
        }

        public BadRequestException(ValidationState<TModel> errors) : base(errors)
        {
        }

        public BadRequestException(string message, ValidationState<TModel> errors) : base(message, errors)
        {
            Errors = errors;
        }

        public BadRequestException(ValidationState errors)
        {
            Errors = errors.ForModel<TModel>();
        }

        public BadRequestException(string message, ValidationState errors) : base(message)
        {
            Errors = errors.ForModel<TModel>();
        }

        public BadRequestException(string message, Exception innerException) : base(message, innerException)
        {
            // Gives this overload an empty typed state, so Errors is not null here, unlike the
            // base overload.
            Errors = new ValidationState<TModel>();
        }

        public BadRequestException(string errorMessage, Expression<Func<TModel, object>> member)
            : base(errorMessage, member.GetPropertyName())
        {
            Errors = base.Errors.ForModel<TModel>();
        }

        public new ValidationState<TModel> Errors
        {
            // Throws InvalidCastException if base.Errors holds a state that is not a
            // ValidationState<TModel>; a null state passes through as null.
            get => (ValidationState<TModel>)base.Errors;
            set => base.Errors = value;
        }
    }
}
