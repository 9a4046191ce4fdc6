/*
 * Collects validation errors as a case-insensitive map from a property name or dotted path to its
 * messages. Entries come from ValidationResults (one per member name, optionally prefixed), from a
 * message with property names or expressions, or from merging another state. Every path ends in
 * GetOrCreateErrorMessages, which adds the key on first use. Readers query by exact name or by
 * prefix, and ThrowBadRequestOnErrors turns a non-empty state into a BadRequestException. The
 * generic subclass adds overloads that take property expressions on TModel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using Renlerio.Core.Exceptions;
using Renlerio.Core.Extensions;
using Newtonsoft.Json;

namespace Renlerio.Core.Validation
{
    public class ValidationState : Dictionary<string, List<string>>
    {
        /// <summary>
        /// Keys ignore case, so "Name" and "name" share one message list.
        /// </summary>
        public ValidationState() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public ValidationState(IEnumerable<ValidationResult> validationResults) : base(StringComparer.OrdinalIgnoreCase)
        {
            Add(validationResults);
        }

        public ValidationState(IEnumerable<ValidationResult> validationResults, string modelPrefix) : base(StringComparer.OrdinalIgnoreCase)
        {
            Add(validationResults, modelPrefix);
        }

        public ValidationState(ValidationResult validationResult) : base(StringComparer.OrdinalIgnoreCase)
        {
            Add(validationResult);
        }

        public ValidationState(string errorMessage, IEnumerable<string> propertyNames) : base(StringComparer.OrdinalIgnoreCase)
        {
            Add(errorMessage, propertyNames);
        }

        public ValidationState(string errorMessage, string propertyName) : base(StringComparer.OrdinalIgnoreCase)
        {
            Add(errorMessage, propertyName);
        }

        /// <summary>
        /// The message goes under propertyName first, then under each additional name.
        /// </summary>
        public ValidationState(string errorMessage, string propertyName, params string[] additionalPropertyNames) : base(StringComparer.OrdinalIgnoreCase)
        {
            Add(errorMessage, propertyName);
            Add(errorMessage, additionalPropertyNames);
        }

        /// <summary>
        /// The copy is keyed case-insensitively too, like every other constructor.
        /// </summary>
        public ValidationState(ValidationState validationState) : base(StringComparer.OrdinalIgnoreCase)
        {
            Add(validationState);
        }

        /// <summary>
        /// Counts keys, so a property with an empty message list still counts as an error; merging
        /// an empty list can create such a key. HasPropertyErrors does not count it.
        /// </summary>
        [JsonIgnore]
        public bool HasErrors => Count > 0;

        public bool HasPropertyErrors(string propertyName)
        {
            // Requires at least one message, not just the key.
            return TryGetValue(propertyName, out List<string> messages) && messages.Any();
        }

        public List<string> ListErrorsStartingWith<TModel>(Expression<Func<TModel, object>> property)
        {
            var propertyName = property.GetPropertyName();
            return ListErrorsStartingWith(propertyName);
        }

        public List<string> ListErrorsStartingWith(string propertyName)
        {
            // Matches by prefix and ignores case, so "Address" picks up "Address.City" and also
            // "AddressLine". Messages come in the dictionary's enumeration order.
            return this.Where(e => e.Key.StartsWith(propertyName, StringComparison.OrdinalIgnoreCase))
                .SelectMany(e => e.Value)
                .ToList();
        }

        public List<string> ListPropertyErrors(string propertyName)
        {
            // A present key returns its stored list itself, so changes to that list change this
            // state. An absent key returns a new empty list that isn't stored.
            return TryGetValue(propertyName, out List<string> messages) ? messages : new List<string>();
        }

        public List<string> ListPropertyErrors<TModel>(Expression<Func<TModel, object>> property)
        {
            var propertyName = property.GetPropertyName();
            return ListPropertyErrors(propertyName);
        }

        public void Add(IEnumerable<ValidationResult> validationResults)
        {
            // Each result is added through the single-result overload, so the member-name rules
            // there hold for each result.
            foreach (var validationResult in validationResults)
            {
                Add(validationResult);
            }
        }

        public void Add(IEnumerable<ValidationResult> validationResults, string modelPrefix)
        {
            foreach (var validationResult in validationResults)
            {
                Add(validationResult, modelPrefix);
            }
        }

        /// <summary>
        /// A result with no member names adds nothing.
        /// </summary>
        public void Add(ValidationResult validationResult)
        {
            foreach (var memberName in validationResult.MemberNames)
            {
                Add(validationResult.ErrorMessage, memberName);
            }
        }

        public void Add(ValidationResult validationResult, string modelPrefix)
        {
            foreach (var memberName in validationResult.MemberNames)
            {
                Add(validationResult.ErrorMessage, memberName, modelPrefix);
            }
        }

        public void Add(string errorMessage, string propertyName)
        {
            var messages = GetOrCreateErrorMessages(propertyName);
            messages.Add(errorMessage);
        }

        /// <summary>
        /// For example, prefix "Order" and name "Id" give the key "Order.Id"; a blank prefix leaves
        /// the name alone.
        /// </summary>
        public void Add(string errorMessage, string propertyName, string modelPrefix)
        {
            var combinedPropertyName = GetCombinedPropertyName(modelPrefix, propertyName);
            var messages = GetOrCreateErrorMessages(combinedPropertyName);
            messages.Add(errorMessage);
        }

        public void Add<TModel>(string errorMessage, Expression<Func<TModel, object>> property)
        {
            var propertyName = property.GetPropertyName();
            Add(errorMessage, propertyName);
        }

        public void Add(string errorMessage, string propertyName, params string[] additionalPropertyNames)
        {
            Add(errorMessage: errorMessage, propertyName: propertyName);
            Add(errorMessage: errorMessage, propertyNames: additionalPropertyNames);
        }

        /// <summary>
        /// An empty sequence adds nothing; each name gets its own entry with the same message.
        /// </summary>
        public void Add(string errorMessage, IEnumerable<string> propertyNames)
        {
            foreach (var propertyName in propertyNames)
            {
                var messages = GetOrCreateErrorMessages(propertyName);
                messages.Add(errorMessage);
            }
        }

        /// <summary>
        /// Messages are appended to any existing list for the same key, ignoring case, and
        /// duplicates are kept.
        /// </summary>
        public void Add(ValidationState validationState)
        {
            foreach (var modelState in validationState)
            {
                var propertyName = modelState.Key;
                GetOrCreateErrorMessages(propertyName).AddRange(modelState.Value);
            }
        }

        public void ThrowBadRequestOnErrors()
        {
            // Any key counts, even one whose list is empty.
            if (this.Any())
            {
                throw new BadRequestException(this);
            }
        }

        /// <summary>
        /// Copies into new lists, so later additions to the copy or to the original don't show up
        /// in the other.
        /// </summary>
        public ValidationState<TModel> ForModel<TModel>()
        {
            return new ValidationState<TModel>(this);
        }

        /// <summary>
        /// Every Add path goes through here; a null propertyName throws from the dictionary lookup.
        /// </summary>
        protected List<string> GetOrCreateErrorMessages(string propertyName)
        {
            if (!TryGetValue(propertyName, out List<string> messages))
            {
                messages = new List<string>();
                this[propertyName] = messages;
            }
            return messages;
        }

        private string GetCombinedPropertyName(string modelPrefix, string propertyName)
        {
            if (!string.IsNullOrWhiteSpace(modelPrefix))
            {
                return modelPrefix + "." + propertyName;
            }
            return propertyName;
        }
    }

    /// <summary>
    /// Wraps the base state so callers can pass property expressions without naming TModel on each
    /// call.
    /// </summary>
    public class ValidationState<TModel> : ValidationState
    {
        public ValidationState()
        {
        }

        public ValidationState(IEnumerable<ValidationResult> validationResults)
            : base(validationResults)
        {
        }

        public ValidationState(ValidationResult validationResult)
            : base(validationResult)
        {
        }

        /// <summary>
        /// Chains to the parameterless base constructor, so this copy also ignores case in keys.
        /// </summary>
        public ValidationState(ValidationState validationState)
        {
            Add(validationState);
        }

        public ValidationState(string errorMessage, IEnumerable<string> propertyNames)
            : base(errorMessage, propertyNames)
        {
        }

        public ValidationState(string errorMessage, string propertyName)
            : base(errorMessage, propertyName)
        {
        }

        public ValidationState(string errorMessage, string propertyName, params string[] additionalPropertyNames)
            : base(errorMessage, propertyName, additionalPropertyNames)
        {
        }

        /// <summary>
        /// These overloads resolve the name through GetPropertyName and pass it to the string-keyed
        /// methods.
        /// </summary>
        public List<string> ListErrorsStartingWith(Expression<Func<TModel, object>> property)
        {
            var propertyName = property.GetPropertyName();
            return ListErrorsStartingWith(propertyName);
        }

        public List<string> ListPropertyErrors(Expression<Func<TModel, object>> property)
        {
            var propertyName = property.GetPropertyName();
            return ListPropertyErrors(propertyName);
        }

        public void Add(string errorMessage, Expression<Func<TModel, object>> property)
        {
            var propertyName = property.GetPropertyName();
            Add(errorMessage, propertyName);
        }
    }
}
