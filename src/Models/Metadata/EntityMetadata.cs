using System.Collections.Generic;

namespace Renlerio.Core.Models.Metadata
{
    /// <summary>
    /// Serializable description of an entity available to the REST service.
    /// </summary>
    public class EntityMetadata
    {
        /// <summary>
        /// Name of Entity
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Available properties for the entity.
        /// </summary>
        public IDictionary<string, PropertyMetadata> Properties { get; set; }
    }

    /// <summary>
    /// Serializable description of an entity's property.
    /// </summary>
    public class PropertyMetadata
    {
        /// <summary>
        /// Type of the property
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Nullable flags let unset values be left out rather than sent as false.
        /// </summary>
        public bool? IsNullable { get; set; }

        public bool? ExcludeUpdateBatch { get; set; }

        /// <summary>
        /// Untyped so any JSON value can be carried.
        /// </summary>
        public object DefaultValue { get; set; }

        /// <summary>
        /// Keyed by validation name; the value shape varies per rule.
        /// </summary>
        public IDictionary<string, object> Validations { get; set; }

        /// <summary>
        /// If this entity allows updates of embedded children,
        /// The available properties that need updating
        /// </summary>
        public IDictionary<string, PropertyMetadata> Properties { get; set; }

        /// <summary>
        /// Specifies if the property is a collection type.  This info
        /// is important when executing an 'update' action to know if
        /// the posted json should be deserialized as a single object or
        /// as a list of objects
        /// </summary>
        public bool? IsArray { get; set; }
    }
}
