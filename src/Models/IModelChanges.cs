using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;

namespace Renlerio.Core.Models
{
    /// <summary>
    /// Represents the changes between two items, this allows a client to selectively update fields that they can.
    /// </summary>
    /// <typeparam name="TModel">The new model that the changes are for.</typeparam>
    public interface IModelChanges<TModel> : IChanges where TModel : class
    {
        /// <summary>
        /// Converts the updates into a model.
        /// </summary>
        /// <returns>A model that includes the updated fields.</returns>
        TModel ToModel();

        /// <summary>
        /// Applies the changes to another model.
        /// </summary>
        /// <param name="item">The item that changes should be applied to.</param>
        /// <returns>Any errors from the json / path merge.</returns>
        Deltas<TModel> ApplyTo(TModel item);

        /// <summary>
        /// Applies the changes to another model.
        /// </summary>
        /// <typeparam name="TSummary">The model that the partial is based on.</typeparam>
        /// <typeparam name="TDetail">The model that the changes are applied to.</typeparam>
        /// <param name="item">The item that changes should be applied to.</param>
        /// <returns>Any errors from the json / path merge.</returns>
        Deltas<TDetail> ApplyTo<TSummary, TDetail>(TSummary item) where TSummary : class where TDetail : class, TSummary;

        /// <summary>
        /// A setter to make absolutely sure that properties are set correctly.
        /// </summary>
        /// <typeparam name="TValue">The type of the property to change.</typeparam>
        /// <param name="path">The path to the property to change.</param>
        /// <param name="value">The new value for the property.</param>
        void Set<TValue>(Expression<Func<TModel, TValue>> path, TValue value);

        /// <summary>
        /// Gets the value of the property without scanning the model.
        /// </summary>
        /// <typeparam name="TValue">The type of the property to get.</typeparam>
        /// <param name="path">The path to the property to get.</param>
        /// <returns>The value of the property.</returns>
        TValue Get<TValue>(Expression<Func<TModel, TValue>> path);

        /// <summary>
        /// Tries to get the property value.
        /// </summary>
        /// <typeparam name="TValue">The type of the property.</typeparam>
        /// <param name="path">The lambda expression to get the property.</param>
        /// <param name="value">The value of the property.</param>
        /// <returns>True if it could be properly gotten.</returns>
        bool TryGet<TValue>(Expression<Func<TModel, TValue>> path, out TValue value);

        /// <summary>
        /// Tries to get the property value.
        /// </summary>
        /// <typeparam name="TValue">The type of the property.</typeparam>
        /// <param name="path">The array path to get the property.</param>
        /// <param name="value">The value of the property.</param>
        /// <returns>True if it could be properly gotten.</returns>
        bool TryGet<TValue>(IList<string> path, out TValue value);

        /// <summary>
        /// Tries to get the property token.
        /// </summary>
        /// <typeparam name="TValue">The type of the property.</typeparam>
        /// <typeparam name="TToken">The type of the JToken for the property.</typeparam>
        /// <param name="path">The lambda expression to get the property.</param>
        /// <param name="value">The JToken value of the property.</param>
        /// <returns>True if it could be properly gotten.</returns>
        bool TryGetToken<TValue, TToken>(Expression<Func<TModel, TValue>> path, out TToken value) where TToken : JToken;

        /// <summary>
        /// Gets a list of changes for child items.
        /// </summary>
        /// <typeparam name="TChild">The type of the child items.</typeparam>
        /// <typeparam name="TKey">The type of the key for referencing the child items.</typeparam>
        /// <param name="originalChildren">The original list of children.</param>
        /// <param name="childrenPath">The path to the children in the detailed model.</param>
        /// <param name="keySelector">The key selector for finding the corresponding child items.</param>
        /// <returns>A list of changes that apply to the child items.</returns>
        List<IModelChanges<TChild>> GetChildChanges<TChild, TKey>(
            ICollection<TChild> originalChildren,
            Expression<Func<TModel, ICollection<TChild>>> childrenPath,
            Expression<Func<TChild, TKey>> keySelector) where TChild : class;
    }
}
