/*
 * Receives a sequence of parser callbacks (Begin, BeginEntity, AddValue, AddRelation, EndEntity,
 * End) and writes generic entities, their named values and the relations between them through
 * stored procedures on the shared Transaction. Open entities are kept on a stack, so nested
 * entities finish before their parent; each committed entity is written at once, its database id
 * is recorded under its type and document id, and that id is added to the parent's child list.
 * Relations are buffered and sent in batches of AddRelationMax, and End sends whatever remains.
 * Ids for entity types, value names and relation names are cached, so a name is sent as text only
 * until the database has returned its id. Every callback first calls ProgressUpdate, which reports
 * progress at most once every ten seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.IO;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.StoredProcedure;
using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// Implementation of the BriveTor Meta XML Generic Data processor.
    /// </summary>
    public class GenericDataProcessor : BriveTor.ASM.Common.GenericData.Processor
    {
        /// <summary>
        /// Holds an entity while it is being built: each value name maps to a list, so repeated
        /// values under one name are kept in order, and Children holds the database ids of nested
        /// entities that have already been written.
        /// </summary>
        public class Entity
        {
            public Entity(string type, string id)
            {
                _type = type;
                _id = id;
                _values = new Dictionary<string, List<object>>();
                _children = new List<long>();
            }
            public string Id { get { return _id; } }
            public string Type { get { return _type; } }
            public Dictionary<string, List<object>> Values { get { return _values; } }
            public List<long> Children { get { return _children; } }

            private string _id;
            private string _type;
            private Dictionary<string, List<object>> _values;
            private List<long> _children;
        }

        /// <summary>
        /// A relation waiting in the buffer for FlushRelations; EntityId is optional and is sent
        /// only when it has a value.
        /// </summary>
        public class Relation
        {
            public Relation(string name, long src_entity_id, long dst_entity_id, long? entity_id)
            {
                _name = name;
                _src_entity_id = src_entity_id;
                _dst_entity_id = dst_entity_id;
                _entity_id = entity_id;
            }

            public string Name { get { return _name; } }
            public long SrcEntityId { get { return _src_entity_id; } }
            public long DstEntityId { get { return _dst_entity_id; } }
            public long? EntityId { get { return _entity_id; } }

            private string _name;
            private long _src_entity_id;
            private long _dst_entity_id;
            private long? _entity_id;
        }

        /// <summary>
        /// Caps how many values one add_generic_data_entity call carries; each value adds its
        /// name-id, data and type-id parameters, plus its name text when the name id is not cached
        /// yet.
        /// </summary>
        const int AddEntityValueMax = 20; //maximum number of records to add to the database at a time (one value consists of multiple records)
        const int AddRelationMax = 20; //maximum number of records to add to the database at a time

        /// <summary>
        /// _last_update starts at construction time, so the first progress report or cancellation
        /// check happens only after ten seconds.
        /// </summary>
        public GenericDataProcessor()
        {
            _entities = new Stack<Entity>();
            _entity_ids = new Dictionary<string, Dictionary<string, long>>();
            _value_name_ids = new Dictionary<string, long>();
            _entity_type_ids = new Dictionary<string, int>();
            _relations = new List<Relation>();
            _relation_name_ids = new Dictionary<string, int>();
            _last_update = DateTime.Now;
        }

        /// <summary>
        /// Calls add_generic_data_source and returns its return value as the source id. The
        /// instance and version parameters are left off entirely when they are null.
        /// </summary>
        protected int GetSource(string name, string instance, string instanceVersion)
        {
			var command = Transaction.CreateCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "add_generic_data_source";

			var parameter = command.CreateParameter();
            parameter.ParameterName = "@name";
            parameter.DbType = DbType.String;
            parameter.Value = name;
            command.Parameters.Add(parameter);

            if (instance != null) {
				parameter = command.CreateParameter();
				parameter.ParameterName = "@instance";
				parameter.DbType = DbType.String;
				parameter.Value = instance;
				command.Parameters.Add(parameter);
            }
            if (instanceVersion != null) {
				parameter = command.CreateParameter();
				parameter.ParameterName = "@version";
				parameter.DbType = DbType.String;
				parameter.Value = instanceVersion;
				command.Parameters.Add(parameter);
            }

			parameter = command.CreateParameter();
            parameter.ParameterName = "@result";
            parameter.Direction = ParameterDirection.ReturnValue;
            command.Parameters.Add(parameter);

            command.ExecuteNonQuery();
            return (int)command.Parameters["@result"].Value;
        }

        /// <summary>
        /// Returns early unless a Task is set and at least ten seconds have passed since the last
        /// report. The percentage is 100 * Position / Length, so position 250 of a 1000-byte stream
        /// reports 25. _last_update is only reset when a Stream is present, so without a stream
        /// every later call repeats the cancellation check.
        /// </summary>
        private void ProgressUpdate()
        {
            if(this.Task == null) {
                return;
            }
            if(DateTime.Now.Subtract(_last_update).TotalSeconds < 10.0) {
                return;
            }
            this.Task.CancelIfRequested();
            if(this.Stream == null) {
                return;
            }
            this.Task.UpdateProgress("Importing", "", Convert.ToByte((100 * this.Stream.Position) / this.Stream.Length));
            _last_update = DateTime.Now;
        }

        /// <summary>
        /// Must run before any entity is committed, because EndEntity writes entities under the
        /// source id resolved here.
        /// </summary>
        public override bool Begin(string version, string source, string instance, string instanceVersion, DateTime timestamp)
        {
            this.ProgressUpdate();
            _version = version;
            _source = source;
            _instance = instance;
            _instanceVersion = instanceVersion;
            _timestamp = timestamp;
            _source_id = GetSource(source, instance, instanceVersion);
            return true;
        }

        /// <summary>
        /// Sends the relations still in the buffer, fewer than AddRelationMax of them, which would
        /// otherwise never be written.
        /// </summary>
        public override bool End()
        {
            this.ProgressUpdate();
            FlushRelations();
            return true;
        }

        public override bool BeginEntity(string type, string id)
        {
            this.ProgressUpdate();
            Entity entity = new Entity(type, id);
            this.Entities.Push(entity);
            return true;
        }

        /// <summary>
        /// An uncommitted entity is popped and its values are discarded. Nested entities already
        /// written under it stay in the database, and their ids were only ever held in its Children
        /// list.
        /// </summary>
        public override bool EndEntity(bool commit)
        {
            this.ProgressUpdate();
            if(!commit)
            {
                this.Entities.Pop();
                return true;
            }
            EndEntity(this.SourceId);
            return true;
        }

        /// <summary>
        /// Writes one entity and its values and returns its database id. All values go through one
        /// command with parameters numbered by their position in the chunk (0, 1, ...), and the
        /// command runs each time AddEntityValueMax values have been added and once more at the
        /// end. For example, 45 values are sent as chunks of 20, 20 and 5. An entity with no values
        /// still produces one call carrying only the header parameters.
        /// </summary>
        protected long AddEntityValues(long? entity_id, int source_id, string entity_type, Dictionary<string, List<object>> values)
        {
			var command = Transaction.CreateCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "add_generic_data_entity";
            var names = values.GetEnumerator();
            IEnumerator<Object> value = null;
            int add = 0;
            bool more = true;
            while(more)
            {
                DbParameter parameter;
                // The entity, source and type header is added whenever the command is empty, which
                // is at the start and again after each chunk clears the parameters.
                if(command.Parameters.Count == 0)
                {
                    //entity_id
                    parameter = command.CreateParameter();
					parameter.ParameterName = "@entity_id";
                    parameter.DbType = DbType.Int64;
                    if(entity_id.HasValue == false) {
                        parameter.Direction = ParameterDirection.Output;
                    }
                    else {
                        parameter.Value = entity_id.Value;
                    }
                    command.Parameters.Add(parameter);
                    //source_id
                    parameter = command.CreateParameter();
                    parameter.ParameterName = "@source_id";
                    parameter.DbType = DbType.Int32;
                    parameter.Value = source_id;
                    command.Parameters.Add(parameter);
                    //type
                    parameter = command.CreateParameter();
                    parameter.ParameterName = "@type_id";
                    parameter.DbType = DbType.Int32;
                    // When the type id is not cached yet, the type name is sent as @type and the
                    // id comes back through the output @type_id, to be cached after execution.
                    if(this.EntityTypeIds.ContainsKey(entity_type)) {
                        parameter.Value = this.EntityTypeIds[entity_type];
                    }
                    else {
                        parameter.Direction = ParameterDirection.Output;
                        var parameterType = command.CreateParameter();
                        parameterType.ParameterName = "@type";
                        parameterType.DbType = DbType.String;
                        parameterType.Value = entity_type;
                        command.Parameters.Add(parameterType);
                    }
                    command.Parameters.Add(parameter);
                }
                // value is null between names, so the name enumerator moves on only after every
                // value in the current name's list has been sent.
                if(value == null) {
                    more = names.MoveNext();
                }
                if(more)
                {
                    if(value == null)
                    {
                        var current_name = names.Current;
                        value = current_name.Value.GetEnumerator();
                        value.MoveNext();
                    }
                    //value_name_id
                    parameter = command.CreateParameter();
					parameter.ParameterName = "@value_name_id" + add;
                    parameter.DbType = DbType.Int64;
                    if(this.ValueNameIds.ContainsKey(names.Current.Key)) {
                        parameter.Value = this.ValueNameIds[names.Current.Key];
                    }
                    else {
                        parameter.Direction = ParameterDirection.Output;
                        var parameterName = command.CreateParameter();
                        parameterName = command.CreateParameter();
                        parameterName.ParameterName = "@value_name" + add;
                        parameterName.DbType = DbType.String;
                        parameterName.Value = names.Current.Key;
                        command.Parameters.Add(parameterName);
                    }
                    command.Parameters.Add(parameter);
                    //value
                    parameter = command.CreateParameter();
                    // Strings go to the string parameter, long, DateTime and bool to the variant
                    // parameter, and byte arrays to the binary parameter. Any other type throws,
                    // including a boxed int, because only long is accepted as an integer.
                    if(value.Current is string)
                    {
                        parameter.DbType = DbType.String;
                        parameter.ParameterName = "@value_data_string" + add;
                    }
                    else if(value.Current is long)
                    {
                        parameter.ParameterName = "@value_data_variant" + add;
                        long unwrapped_value = (long)value.Current;
                        // Picks the smallest DbType that holds the number: 100 becomes Byte, -5 or
                        // 300 becomes Int16, 40000 becomes Int32, and 3000000000 becomes Int64.
                        if(unwrapped_value < -2147483648 || unwrapped_value > 2147483647) {
                            parameter.DbType = DbType.Int64;
                        }
                        else if(unwrapped_value < -32768 || unwrapped_value > 32767) {
                            parameter.DbType = DbType.Int32;
                        }
                        else if(unwrapped_value < 0 || unwrapped_value > 255) {
                            parameter.DbType = DbType.Int16;
                        }
                        else {
                            parameter.DbType = DbType.Byte;
                        }
                    }
                    else if(value.Current is DateTime)
                    {
                        parameter.ParameterName = "@value_data_variant" + add;
                        parameter.DbType = DbType.DateTime;
                    }
                    else if(value.Current is bool)
                    {
                        parameter.ParameterName = "@value_data_variant" + add;
                        parameter.DbType = DbType.Boolean;
                    }
                    else if(value.Current is byte[])
                    {
                        parameter.ParameterName = "@value_data_binary" + add;
                        parameter.DbType = DbType.Binary;
                    }
                    else {
                        throw new Exception(string.Format("Invalid Generic Data BriveTor Meta XML value type: {0}", value.Current.GetType().ToString()));
                    }
                    parameter.Value = value.Current;
                    command.Parameters.Add(parameter);
                    //value_type_id
                    DbType storedType = parameter.DbType;
                    parameter = command.CreateParameter();
                    parameter.ParameterName = "@value_type_id" + add;
                    parameter.DbType = DbType.Int32;
                    parameter.Value = storedType;
                    command.Parameters.Add(parameter);

                    // add counts the values in the current chunk and also supplies the suffix for
                    // the next value's parameter names.
                    add++;
                    if(!value.MoveNext()) {
                        value = null;
                    }
                }
                // The chunk is sent when it is full or when there are no more names; its cached
                // ids are then collected and the parameters cleared for the next chunk.
                if(add == AddEntityValueMax || more == false)
                {
                    command.ExecuteNonQuery();
                    entity_id = (long)command.Parameters["@entity_id"].Value;
                    if(command.Parameters.Contains("@type")) {
                        this.EntityTypeIds[(string)command.Parameters["@type"].Value] = (int)command.Parameters["@type_id"].Value;
                    }
                    // Counts add back down to zero so that every value name sent as text in this
                    // chunk has its returned id cached.
                    while(add-- > 0)
                    {
                        if(command.Parameters.Contains("@value_name" + add)) {
                            this.ValueNameIds[(string)command.Parameters["@value_name" + add].Value] = (long)command.Parameters["@value_name_id" + add].Value;
                        }
                    }
                    add = 0;
                    command.Parameters.Clear();
                }
            }
            return entity_id.Value;
        }

        /// <summary>
        /// Pops the finished entity, writes it, makes it findable by type and id when it has an id,
        /// and adds its database id to the parent's Children. Its own children were written first,
        /// so each parent-to-child "child" relation can be queued here with both ids known.
        /// </summary>
        protected long EndEntity(int source_id)
        {
            //process current entity
            Entity entity = this.Entities.Pop();
            long self_id = AddEntityValues(null, source_id, entity.Type, entity.Values);
            //make sure we can reference it by id in future
            if(entity.Id != null) {
                if(this.EntityIds.ContainsKey(entity.Type) == false) {
                    this.EntityIds[entity.Type] = new Dictionary<string,long>();
                }
                this.EntityIds[entity.Type][entity.Id] = self_id;
            }
            //add parent/child relation if there's a parent, ie. we are not the bottom entity
            if(this.Entities.Count > 0) {
                this.Entities.Peek().Children.Add(self_id);
            }
            //set up the relations at delay
            foreach(int child_id in entity.Children) {
                this.AddRelation("child", self_id, child_id, null);
            }
            return self_id;
        }

        /// <summary>
        /// Appends to the innermost open entity, creating the list for a name on first use; with no
        /// open entity, Stack.Peek throws InvalidOperationException.
        /// </summary>
        public override bool AddValue(string name, object value)
        {
            this.ProgressUpdate();
            var vals = this._entities.Peek().Values;
            if(!vals.ContainsKey(name)) {
                vals[name] = new List<object>();
            }
            vals[name].Add(value);
            return true;
        }

        /// <summary>
        /// Sends every buffered relation in one add_generic_data_relation call with numbered
        /// parameters. After the call, new relation-name ids are read back from the output
        /// parameters, and the buffer is cleared.
        /// </summary>
        private void FlushRelations()
        {
            if(this.Relations.Count == 0) {
                return;
            }
			var command = Transaction.CreateCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = "add_generic_data_relation";
            int add = 0;
            foreach(Relation relation in this.Relations)
            {
                DbParameter parameter;
                //name_id
                parameter = command.CreateParameter();
                parameter.ParameterName = "@name_id" + add;
                parameter.DbType = DbType.Int32;
                if(this.RelationNameIds.ContainsKey(relation.Name)) {
                    parameter.Value = this.RelationNameIds[relation.Name];
                }
                else {
                    parameter.Direction = ParameterDirection.Output;
                    var parameterName = command.CreateParameter();
                    parameterName = command.CreateParameter();
                    parameterName.ParameterName = "@name" + add;
                    parameterName.DbType = DbType.String;
                    parameterName.Value = relation.Name;
                    command.Parameters.Add(parameterName);
                }
                command.Parameters.Add(parameter);
                //src_entity_id
                parameter = command.CreateParameter();
                parameter.ParameterName = "@src_entity_id" + add;
                parameter.DbType = DbType.Int64;
                parameter.Value = relation.SrcEntityId;
                command.Parameters.Add(parameter);
                //dst_entity_id
                parameter = command.CreateParameter();
                parameter.ParameterName = "@dst_entity_id" + add;
                parameter.DbType = DbType.Int64;
                parameter.Value = relation.DstEntityId;
                command.Parameters.Add(parameter);
                //rel_entity_id
                if(relation.EntityId.HasValue)
                {
                    parameter = command.CreateParameter();
                    parameter.ParameterName = "@entity_id" + add;
                    parameter.DbType = DbType.Int64;
                    parameter.Value = relation.EntityId;
                    command.Parameters.Add(parameter);
                }
                add++;
            }
            command.ExecuteNonQuery();
            add = 0;
            foreach(Relation relation in this.Relations)
            {
                if(this.RelationNameIds.ContainsKey(relation.Name) == false) {
                    // Only the first relation in a batch with a new name caches its id; later ones
                    // with that name find the cache already filled and are skipped.
                    this.RelationNameIds[relation.Name] = (int)command.Parameters["@name_id" + add].Value;
                }
                add ++;
            }
            this._relations.Clear();
        }

        /// <summary>
        /// Adding the AddRelationMax-th relation flushes the buffer, so no single relation call
        /// carries more than that many.
        /// </summary>
        protected void AddRelation(string name, long src_entity_id, long dst_entity_id, long? rel_entity_id)
        {
            _relations.Add(new Relation(name, src_entity_id, dst_entity_id, rel_entity_id));
            if(this._relations.Count == AddRelationMax) {
                FlushRelations();
            }
        }

        /// <summary>
        /// Turns document type/id pairs into database ids through EntityIds. A relation whose
        /// source or destination has not been committed with an id yet is dropped without error,
        /// and an unknown relation entity is simply left off. Entities must therefore be ended
        /// before the relations that name them.
        /// </summary>
        public override bool AddRelation(string name, string src_type, string src_id, string dst_type, string dst_id, string rel_entity_type, string rel_entity_id)
        {
            this.ProgressUpdate();
            long? rel_entity = null;
            long? src_entity = null;
            long? dst_entity = null;
            if((rel_entity_type != null) && (rel_entity_id != null)) {
                if(this.EntityIds.ContainsKey(rel_entity_type)) {
                    var type_ids = this.EntityIds[rel_entity_type];
                    if(type_ids.ContainsKey(rel_entity_id)) {
                        rel_entity = type_ids[rel_entity_id];
                    }
                }
            }
            if(this.EntityIds.ContainsKey(src_type)) {
                var type_ids = this.EntityIds[src_type];
                if(type_ids.ContainsKey(src_id)) {
                    src_entity = type_ids[src_id];
                }
            }
            if(src_entity.HasValue == false) {
                return true;
            }
            if(this.EntityIds.ContainsKey(dst_type)) {
                var type_ids = this.EntityIds[dst_type];
                if(type_ids.ContainsKey(dst_id)) {
                    dst_entity = type_ids[dst_id];
                }
            }
            if(dst_entity.HasValue == false) {
                return true;
            }
            AddRelation(name, src_entity.Value, dst_entity.Value, rel_entity);
            return true;
        }

        /// <summary>
        /// Deletes every stored source record that matches this name and instance.
        /// </summary>
        public void DeleteSource(string source, string instance)
        {
            var entity_source = new gen_entity_source();
            entity_source.name = source;
            entity_source.instance = instance;
            var sources = entity_source.Lookup(this.Transaction);
            foreach(gen_entity_source ds in sources) {
                ds.Delete(this.Transaction);
            }
        }

        /// <summary>
        /// Returns the id of the first entity found for the source, or null when the lookup finds
        /// none.
        /// </summary>
        private long? GetExistingEntityIdFromSource(int sourceId)
        {
            var entity = new gen_entity() { source_id = sourceId };
            var entity_list = entity.Lookup(Transaction);
            var row = entity_list.FirstOrDefault();
            if (row != null)
                return row.entity_id;
            return null;
        }

        /// <summary>
        /// Runs the orphan cleanup for entity types first and then for sources.
        /// </summary>
        public void DeleteOrphans()
        {
            gen_entity_type.DeleteOrphans(this.Transaction);
            gen_entity_source.DeleteOrphans(this.Transaction);
        }

        public BriveTor.ASM.Common.BusinessLogic.Transaction Transaction
        {
            get { return _transaction; }
            set { _transaction = value; }
        }

        public string Version
        {
            get { return _version; }
        }

        public string Instance
        {
            get { return _instance; }
        }

        public string InstanceVersion
        {
            get { return _instanceVersion; }
        }

        public int SourceId
        {
            get { return _source_id; }
        }

        /// <summary>
        /// The innermost open entity; throws InvalidOperationException when no entity is open.
        /// </summary>
        public Entity CurrentEntity
        {
            get { return this.Entities.Peek(); }
        }

        private Dictionary<string, Dictionary<string, long>> EntityIds
        {
            get { return _entity_ids; }
        }

        private Stack<Entity> Entities
        {
            get { return _entities; }
        }

        private Dictionary<string, int> EntityTypeIds
        {
            get { return _entity_type_ids; }
        }

        private Dictionary<string, int> RelationNameIds
        {
            get { return _relation_name_ids; }
        }

        private Dictionary<string, long> ValueNameIds
        {
            get { return _value_name_ids; }
        }

        private List<Relation> Relations
        {
            get { return _relations; }
        }

        /// <summary>
        /// When null, progress reporting and cancellation checks are turned off.
        /// </summary>
        public ProcessingTask Task
        {
            get { return _task; }
            set { _task = value; }
        }

        /// <summary>
        /// Its Position and Length give the import percentage reported by ProgressUpdate.
        /// </summary>
        public Stream Stream
        {
            get { return _stream; }
            set { _stream = value; }
        }

        private BriveTor.ASM.Common.BusinessLogic.Transaction _transaction;
        private string _version;
        private string _instance;
        private string _instanceVersion;
        private int _source_id;
        /// <summary>
        /// Maps entity type to document id to database id; only entities that had a non-null
        /// document id are entered.
        /// </summary>
        private Dictionary<string, Dictionary<string, long>> _entity_ids;
        /// <summary>
        /// The open entities, with the innermost on top; values and child ids always go to the top
        /// entity.
        /// </summary>
        private Stack<Entity> _entities;
        private Dictionary<string, int> _entity_type_ids;
        private Dictionary<string, int> _relation_name_ids;
        private Dictionary<string, long> _value_name_ids;
        private List<Relation> _relations;
        private ProcessingTask _task;
        private Stream _stream;
        private DateTime _timestamp;
        private DateTime _last_update;
        private string _source;
    }
}
