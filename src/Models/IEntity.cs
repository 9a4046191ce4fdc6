namespace Renlerio.Core.Models
{
    /// <summary>
    /// Describes an entity (domain object).
    /// </summary>
    /// <typeparam name="TId">The id type for the model.</typeparam>
    public interface IEntity<TId>
    {
        /// <summary>
        /// Gets or sets the id of the entity.
        /// </summary>
        TId Id { get; set; }
    }
}
