using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace Renlerio.Core.Validation
{
    /// <summary>
    /// Validates models. The ValidateAsync overloads signal an invalid model through an exception.
    /// The TryValidateAsync overloads return the outcome as a ValidationState instead. Custom
    /// validations are asynchronous delegates, each returning a ValidationResult for the instance.
    /// The model prefix names the model in the request.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// Validates the specified instance.
        /// </summary>
        /// <typeparam name="TModel">The type of the model to validate.</typeparam>
        /// <param name="instance">The instance.</param>
        /// <param name="customValidations">The custom validations.</param>
        /// <returns>The exception if invalid.</returns>
        Task ValidateAsync<TModel>(TModel instance, params Func<TModel, Task<ValidationResult>>[] customValidations);

        /// <summary>
        /// Validates the specified instance.
        /// </summary>
        /// <param name="instance">The object instance to validate.</param>
        /// <param name="modelPrefix">The prefix of the model in the request (ex. [FromBody] {prefix}).</param>
        /// <returns>The exception if invalid.</returns>
        Task ValidateAsync(object instance, string modelPrefix = null);

        /// <summary>
        /// Validates the specified instance.
        /// </summary>
        /// <typeparam name="TModel">The type of the model to validate.</typeparam>
        /// <param name="instance">The instance.</param>
        /// <param name="customValidations">The custom validations.</param>
        /// <returns>The validation state.</returns>
        Task<ValidationState<TModel>> TryValidateAsync<TModel>(TModel instance, params Func<TModel, Task<ValidationResult>>[] customValidations);

        /// <summary>
        /// Validates the specified instance.
        /// </summary>
        /// <param name="instance">The object instance to validate.</param>
        /// <param name="modelPrefix">The prefix of the model in the request (ex. [FromBody] {prefix}).</param>
        /// <returns>The validation state.</returns>
        Task<ValidationState> TryValidateAsync(object instance, string modelPrefix = null);
    }
}
