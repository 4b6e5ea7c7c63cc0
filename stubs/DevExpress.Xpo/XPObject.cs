// Stand-in for DevExpress XPO's XPObject: a persistent object with an int Oid key, whose property
// values live in the object and are saved by its session. Reads no environment variables.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.Xpo
{
    /// <summary>
    /// Base of persistent classes. Persistent properties are the public read/write properties;
    /// they keep their values through GetPropertyValue and SetPropertyValue. A new object has Oid
    /// -1 until its session commits it.
    /// </summary>
    public abstract class XPObject : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly HashSet<string> modified = new HashSet<string>();
        private readonly Dictionary<string, XPCollection> collections = new Dictionary<string, XPCollection>();
        private int oid = -1;

        /// <summary>
        /// Made by the caller, the object is new in <paramref name="session"/> and
        /// AfterConstruction runs; made by the session while reading, it is filled from its row.
        /// </summary>
        protected XPObject(Session session)
        {
            this.Session = session ?? throw new ArgumentNullException(nameof(session));
            if (!session.IsLoadingObject)
            {
                session.RegisterNew(this);
                this.AfterConstruction();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Session Session { get; }

        /// <summary>
        /// The key; assigning it makes the object stand for that row in its session.
        /// </summary>
        public int Oid
        {
            get
            {
                return this.oid;
            }
            set
            {
                if (this.oid == value)
                {
                    return;
                }
                var old = this.oid;
                this.oid = value;
                this.Session.OnKeyChanged(this, old);
            }
        }

        /// <summary>
        /// Whether Delete was called; the row goes at the session's next commit.
        /// </summary>
        public bool IsDeleted { get; internal set; }

        /// <summary>
        /// Marks the object for deletion at the next commit of its session.
        /// </summary>
        public void Delete()
        {
            this.Session.Delete(this);
        }

        /// <summary>
        /// Runs once for an object made by the caller (not for one read from the database): the
        /// place for default values.
        /// </summary>
        protected virtual void AfterConstruction()
        {
        }

        protected T GetPropertyValue<T>(string propertyName)
        {
            if (!this.values.TryGetValue(propertyName, out var value))
            {
                return default(T);
            }
            if (value is ReferenceKey key)
            {
                var member = ClassInfo.Get(this.GetType()).FindMember(propertyName);
                value = this.Session.GetObjectByKey(member.PropertyType, key.Oid);
                this.values[propertyName] = value;
            }
            return (T)value;
        }

        /// <summary>
        /// Stores a value; an equal value changes nothing. A change is saved at the session's next
        /// commit and raises PropertyChanged. Returns whether the value changed.
        /// </summary>
        protected bool SetPropertyValue<T>(string propertyName, T newValue)
        {
            this.values.TryGetValue(propertyName, out var old);
            if (!this.values.ContainsKey(propertyName))
            {
                old = default(T);
            }
            if (ClassInfo.Same(old, newValue))
            {
                return false;
            }
            if (newValue is XPObject target && target.Session != this.Session)
            {
                throw new InvalidOperationException($"{propertyName} cannot refer to an object of another session.");
            }
            this.values[propertyName] = newValue;
            this.modified.Add(propertyName);
            this.Session.OnObjectChanged(this);
            if (newValue is XPObject || old is XPObject || old is ReferenceKey)
            {
                this.Session.OnReferenceChanged(this, propertyName, old, newValue);
            }
            this.OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// The collection, made once and then kept, of the <paramref name="objectType"/> objects
        /// whose <paramref name="referenceProperty"/> refers to this object: the other end of an
        /// association. It loads when first used.
        /// </summary>
        protected XPCollection GetCollection(string propertyName, Type objectType, string referenceProperty)
        {
            if (!this.collections.TryGetValue(propertyName, out var collection))
            {
                collection = new XPCollection(this, objectType, referenceProperty);
                this.collections.Add(propertyName, collection);
            }
            return collection;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The stored value as it is, a ReferenceKey for a reference not read yet.
        /// </summary>
        internal object GetRawValue(string propertyName)
        {
            this.values.TryGetValue(propertyName, out var value);
            return value;
        }

        /// <summary>
        /// The value to save: the stored one, or the type's default when none was set.
        /// </summary>
        internal object GetStoredValue(string propertyName, Type type)
        {
            return this.values.TryGetValue(propertyName, out var value) ? value : ClassInfo.FromDb(null, type);
        }

        internal IEnumerable<string> ModifiedProperties
        {
            get
            {
                return this.modified;
            }
        }

        internal void SetKey(int key)
        {
            this.oid = key;
        }

        internal void ClearModified()
        {
            this.modified.Clear();
        }

        /// <summary>
        /// The association collections of this object that hold <paramref name="objectType"/>
        /// objects through <paramref name="referenceProperty"/>.
        /// </summary>
        internal IEnumerable<XPCollection> AssociationCollections(Type objectType, string referenceProperty)
        {
            foreach (var collection in this.collections.Values)
            {
                if (collection.IsAssociationOf(objectType, referenceProperty))
                {
                    yield return collection;
                }
            }
        }

        /// <summary>
        /// Takes the values of the object's row. Properties changed in the session and not yet
        /// saved keep their values; others that differ change and raise PropertyChanged.
        /// </summary>
        internal void Fill(ClassInfo info, object[] row, bool raiseChanges)
        {
            for (var i = 0; i < info.Members.Count; i++)
            {
                var name = info.Members[i].Name;
                if (this.modified.Contains(name))
                {
                    continue;
                }
                var value = row[i];
                this.values.TryGetValue(name, out var old);
                if (this.values.ContainsKey(name) && ClassInfo.Same(old, value))
                {
                    continue;
                }
                this.values[name] = value;
                if (raiseChanges)
                {
                    this.OnPropertyChanged(name);
                }
            }
        }
    }
}
