// Stand-in for DevExpress XPO's Session and UnitOfWork: objects read from and saved to the SQLite
// data layer with parameterised SQL, one instance per Oid per session. Reads no environment
// variables.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using DevExpress.Data.Filtering;
using Mono.Data.Sqlite;

namespace DevExpress.Xpo
{
    /// <summary>
    /// Reads persistent objects and keeps track of the new, changed and deleted ones. An object
    /// read again keeps its instance and its unsaved changes; its other properties take the values
    /// in the database, so committed changes of other sessions show.
    /// </summary>
    public class Session : Component, ISupportInitialize
    {
        private readonly Dictionary<Type, Dictionary<int, XPObject>> loaded = new Dictionary<Type, Dictionary<int, XPObject>>();
        private readonly List<XPObject> newObjects = new List<XPObject>();
        private readonly List<XPObject> changedObjects = new List<XPObject>();
        private readonly List<XPObject> deletedObjects = new List<XPObject>();
        private IDataLayer dataLayer;

        public Session()
            : this((IDataLayer)null)
        {
        }

        public Session(IContainer container)
            : this()
        {
            container?.Add(this);
        }

        /// <summary>
        /// A session over <paramref name="layer"/>, or over XpoDefault.DataLayer when null.
        /// </summary>
        public Session(IDataLayer layer)
        {
            this.dataLayer = layer ?? XpoDefault.DataLayer;
        }

        /// <summary>
        /// The session's data layer; XpoDefault.DataLayer at first use when none was given.
        /// </summary>
        public IDataLayer DataLayer
        {
            get
            {
                return this.dataLayer ?? (this.dataLayer = XpoDefault.DataLayer);
            }
        }

        internal bool IsLoadingObject { get; private set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// The first object (lowest Oid) of <paramref name="type"/> that the database holds for
        /// <paramref name="criteria"/>; null criteria matches every object. Null when none.
        /// </summary>
        public object FindObject(Type type, CriteriaOperator criteria)
        {
            return this.Load(type, criteria).FirstOrDefault();
        }

        public T FindObject<T>(CriteriaOperator criteria)
            where T : class
        {
            return (T)this.FindObject(typeof(T), criteria);
        }

        /// <summary>
        /// The object of <paramref name="type"/> with Oid <paramref name="key"/>: the session's own
        /// instance if it has one, otherwise read from the database. Null when there is none.
        /// </summary>
        public object GetObjectByKey(Type type, object key)
        {
            var oid = Convert.ToInt32(key);
            var obj = this.FindLoaded(type, oid);
            if (obj != null)
            {
                return obj;
            }
            return this.Load(type, new OperandProperty(nameof(XPObject.Oid)) == oid).FirstOrDefault();
        }

        public T GetObjectByKey<T>(object key)
            where T : class
        {
            return (T)this.GetObjectByKey(typeof(T), key);
        }

        /// <summary>
        /// Reads the objects of <paramref name="type"/> matching <paramref name="criteria"/>, in Oid
        /// order, without those deleted in this session.
        /// </summary>
        internal List<XPObject> Load(Type type, CriteriaOperator criteria)
        {
            var info = ClassInfo.Get(type);
            var parameters = new List<object>();
            var sql = new StringBuilder("SELECT ").Append(ClassInfo.Quote(nameof(XPObject.Oid)));
            foreach (var member in info.Members)
            {
                sql.Append(", ").Append(ClassInfo.Quote(member.Name));
            }
            sql.Append(" FROM ").Append(info.QuotedTable);
            if (!(criteria is null))
            {
                sql.Append(" WHERE ").Append(criteria.ToSql(info, parameters));
            }
            sql.Append(" ORDER BY ").Append(ClassInfo.Quote(nameof(XPObject.Oid)));

            var rows = new List<KeyValuePair<int, object[]>>();
            using (var connection = SQLiteDataLayer.Open(this.RequireDataLayer()))
            using (var command = CreateCommand(connection, null, sql.ToString(), parameters))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var values = new object[info.Members.Count];
                    for (var i = 0; i < values.Length; i++)
                    {
                        values[i] = ClassInfo.FromDb(reader.GetValue(i + 1), info.Members[i].PropertyType);
                    }
                    rows.Add(new KeyValuePair<int, object[]>(Convert.ToInt32(reader.GetValue(0)), values));
                }
            }

            var result = new List<XPObject>();
            foreach (var row in rows)
            {
                var obj = this.Materialize(info, row.Key, row.Value);
                if (!obj.IsDeleted)
                {
                    result.Add(obj);
                }
            }
            return result;
        }

        /// <summary>
        /// Saves the new, changed and deleted objects in one transaction: new objects with every
        /// persistent property (objects they refer to first), changed objects with only the
        /// properties changed. A changed object whose row is gone is left as it is.
        /// </summary>
        internal void CommitChangesCore()
        {
            if (this.newObjects.Count == 0 && this.changedObjects.Count == 0 && this.deletedObjects.Count == 0)
            {
                return;
            }
            var inserted = new List<XPObject>();
            try
            {
                using (var connection = SQLiteDataLayer.Open(this.RequireDataLayer()))
                using (var transaction = connection.BeginTransaction())
                {
                    foreach (var obj in this.newObjects.ToList())
                    {
                        this.Insert(connection, transaction, obj, inserted, new HashSet<XPObject>());
                    }
                    foreach (var obj in this.changedObjects)
                    {
                        Update(connection, transaction, obj);
                    }
                    foreach (var obj in this.deletedObjects.Where(o => o.Oid > 0))
                    {
                        var info = ClassInfo.Get(obj.GetType());
                        var sql = "DELETE FROM " + info.QuotedTable + " WHERE " + ClassInfo.Quote(nameof(XPObject.Oid)) + " = @p0";
                        using (var command = CreateCommand(connection, transaction, sql, new List<object> { (long)obj.Oid }))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
            }
            catch
            {
                foreach (var obj in inserted)
                {
                    obj.SetKey(-1);
                }
                throw;
            }

            foreach (var obj in inserted)
            {
                this.Map(obj.GetType())[obj.Oid] = obj;
            }
            foreach (var obj in this.newObjects.Concat(this.changedObjects))
            {
                obj.ClearModified();
            }
            foreach (var obj in this.deletedObjects)
            {
                var map = this.Map(obj.GetType());
                if (map.TryGetValue(obj.Oid, out var kept) && kept == obj)
                {
                    map.Remove(obj.Oid);
                }
            }
            this.newObjects.Clear();
            this.changedObjects.Clear();
            this.deletedObjects.Clear();
        }

        internal void RegisterNew(XPObject obj)
        {
            this.newObjects.Add(obj);
        }

        internal void OnObjectChanged(XPObject obj)
        {
            if (!obj.IsDeleted && !this.newObjects.Contains(obj) && !this.changedObjects.Contains(obj))
            {
                this.changedObjects.Add(obj);
            }
        }

        internal void OnKeyChanged(XPObject obj, int oldKey)
        {
            var map = this.Map(obj.GetType());
            if (map.TryGetValue(oldKey, out var kept) && kept == obj)
            {
                map.Remove(oldKey);
                map[obj.Oid] = obj;
            }
        }

        /// <summary>
        /// Keeps loaded association collections in step: the object leaves the collection of the
        /// object it referred to and joins that of the one it refers to now.
        /// </summary>
        internal void OnReferenceChanged(XPObject obj, string propertyName, object oldValue, object newValue)
        {
            var member = ClassInfo.Get(obj.GetType()).FindMember(propertyName);
            if (member == null)
            {
                return;
            }
            var oldOwner = this.Resolve(oldValue, member.PropertyType);
            if (oldOwner != null)
            {
                foreach (var collection in oldOwner.AssociationCollections(obj.GetType(), propertyName).ToList())
                {
                    collection.RemoveFromAssociation(obj);
                }
            }
            var newOwner = newValue as XPObject;
            if (newOwner != null)
            {
                foreach (var collection in newOwner.AssociationCollections(obj.GetType(), propertyName).ToList())
                {
                    collection.AddFromAssociation(obj);
                }
            }
        }

        internal void Delete(XPObject obj)
        {
            if (obj.IsDeleted)
            {
                return;
            }
            obj.IsDeleted = true;
            if (!this.newObjects.Remove(obj))
            {
                this.deletedObjects.Add(obj);
            }
            this.changedObjects.Remove(obj);
            foreach (var member in ClassInfo.Get(obj.GetType()).Members.Where(m => ClassInfo.IsReference(m.PropertyType)))
            {
                var owner = this.Resolve(obj.GetRawValue(member.Name), member.PropertyType);
                if (owner != null)
                {
                    foreach (var collection in owner.AssociationCollections(obj.GetType(), member.Name).ToList())
                    {
                        collection.RemoveFromAssociation(obj);
                    }
                }
            }
        }

        /// <summary>
        /// The session's objects of <paramref name="type"/> that are new, or whose
        /// <paramref name="propertyName"/> was changed and not saved yet.
        /// </summary>
        internal IEnumerable<XPObject> ObjectsChangedInSession(Type type, string propertyName)
        {
            return this.newObjects.Where(o => o.GetType() == type)
                .Concat(this.changedObjects.Where(o => o.GetType() == type && o.ModifiedProperties.Contains(propertyName)))
                .ToList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.loaded.Clear();
                this.newObjects.Clear();
                this.changedObjects.Clear();
                this.deletedObjects.Clear();
            }
            base.Dispose(disposing);
        }

        private static SqliteCommand CreateCommand(SqliteConnection connection, SqliteTransaction transaction, string sql, List<object> parameters)
        {
            var command = connection.CreateCommand();
            command.Transaction = transaction;
            command.CommandText = sql;
            for (var i = 0; i < parameters.Count; i++)
            {
                command.Parameters.AddWithValue("@p" + i, parameters[i]);
            }
            return command;
        }

        private static void Update(SqliteConnection connection, SqliteTransaction transaction, XPObject obj)
        {
            var info = ClassInfo.Get(obj.GetType());
            var members = info.Members.Where(m => obj.ModifiedProperties.Contains(m.Name)).ToList();
            if (members.Count == 0 || obj.Oid <= 0)
            {
                return;
            }
            var parameters = new List<object>();
            var sets = new List<string>();
            foreach (var member in members)
            {
                parameters.Add(ClassInfo.ToDb(obj.GetStoredValue(member.Name, member.PropertyType)));
                sets.Add(ClassInfo.Quote(member.Name) + " = @p" + (parameters.Count - 1));
            }
            parameters.Add((long)obj.Oid);
            var sql = "UPDATE " + info.QuotedTable + " SET " + string.Join(", ", sets) + " WHERE " + ClassInfo.Quote(nameof(XPObject.Oid)) + " = @p" + (parameters.Count - 1);
            using (var command = CreateCommand(connection, transaction, sql, parameters))
            {
                command.ExecuteNonQuery();
            }
        }

        private void Insert(SqliteConnection connection, SqliteTransaction transaction, XPObject obj, List<XPObject> inserted, HashSet<XPObject> path)
        {
            if (inserted.Contains(obj))
            {
                return;
            }
            if (!path.Add(obj))
            {
                throw new InvalidOperationException("New objects refer to one another in a circle; commit one of them first.");
            }
            var info = ClassInfo.Get(obj.GetType());
            var parameters = new List<object>();
            foreach (var member in info.Members)
            {
                var value = obj.GetStoredValue(member.Name, member.PropertyType);
                if (value is XPObject target && this.newObjects.Contains(target))
                {
                    this.Insert(connection, transaction, target, inserted, path);
                }
                parameters.Add(ClassInfo.ToDb(value));
            }
            string sql;
            if (info.Members.Count == 0)
            {
                sql = "INSERT INTO " + info.QuotedTable + " DEFAULT VALUES";
            }
            else
            {
                sql = "INSERT INTO " + info.QuotedTable + " (" + string.Join(", ", info.Members.Select(m => ClassInfo.Quote(m.Name))) + ") VALUES ("
                    + string.Join(", ", Enumerable.Range(0, parameters.Count).Select(i => "@p" + i)) + ")";
            }
            using (var command = CreateCommand(connection, transaction, sql, parameters))
            {
                command.ExecuteNonQuery();
            }
            using (var command = CreateCommand(connection, transaction, "SELECT last_insert_rowid()", new List<object>()))
            {
                obj.SetKey(Convert.ToInt32(command.ExecuteScalar()));
            }
            inserted.Add(obj);
            path.Remove(obj);
        }

        private IDataLayer RequireDataLayer()
        {
            return this.DataLayer ?? throw new InvalidOperationException("The session has no data layer: set XpoDefault.DataLayer (from XpoDefault.GetDataLayer) or give the session one.");
        }

        private Dictionary<int, XPObject> Map(Type type)
        {
            if (!this.loaded.TryGetValue(type, out var map))
            {
                map = new Dictionary<int, XPObject>();
                this.loaded.Add(type, map);
            }
            return map;
        }

        private XPObject FindLoaded(Type type, int oid)
        {
            return this.Map(type).TryGetValue(oid, out var obj) ? obj : null;
        }

        private XPObject Resolve(object value, Type type)
        {
            if (value is XPObject obj)
            {
                return obj;
            }
            return value is ReferenceKey key ? this.FindLoaded(type, key.Oid) : null;
        }

        private XPObject Materialize(ClassInfo info, int oid, object[] values)
        {
            var obj = this.FindLoaded(info.Type, oid);
            if (obj != null)
            {
                obj.Fill(info, values, true);
                return obj;
            }
            this.IsLoadingObject = true;
            try
            {
                obj = (XPObject)Activator.CreateInstance(info.Type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { this }, null);
            }
            finally
            {
                this.IsLoadingObject = false;
            }
            obj.SetKey(oid);
            obj.Fill(info, values, false);
            this.Map(info.Type)[oid] = obj;
            return obj;
        }
    }

    /// <summary>
    /// A session whose changes are saved together by CommitChanges; disposing it drops unsaved
    /// changes.
    /// </summary>
    public class UnitOfWork : Session
    {
        public UnitOfWork()
        {
        }

        public UnitOfWork(IDataLayer layer)
            : base(layer)
        {
        }

        public void CommitChanges()
        {
            this.CommitChangesCore();
        }
    }
}
