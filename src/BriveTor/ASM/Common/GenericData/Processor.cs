using System;

namespace BriveTor.ASM.Common.GenericData
{
    /// <summary>
    /// Receives the content of a BriveTor Meta XML generic data document as the Reader walks it:
    /// the document, its (nested) entities with their values, and the relations between entities.
    /// A call that returns false stops the reading.
    /// </summary>
    public abstract class Processor
    {
        /// <summary>
        /// The Reader passes DateTime.MinValue when the document has no timestamp.
        /// </summary>
        public abstract bool Begin(string version, string source, string instance, string instanceVersion, DateTime timestamp);
        public abstract bool End();
        /// <summary>
        /// The id is null when the entity has none.
        /// </summary>
        public abstract bool BeginEntity(string type, string id);
        /// <summary>
        /// The Reader always passes true, once the entity and all its nested content have been
        /// read.
        /// </summary>
        public abstract bool EndEntity(bool commit);
        public abstract bool AddValue(string name, object value);
        public abstract bool AddRelation(string name, string src_type, string src_id, string dst_type, string dst_id, string rel_entity_type, string rel_entity_id);
    }
}
