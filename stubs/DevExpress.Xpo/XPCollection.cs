// Stand-in for DevExpress XPO's XPCollection: a bindable list of the persistent objects of one
// class that match a criteria, read from its session when first used. Reads no environment
// variables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpo
{
    /// <summary>
    /// The objects of ObjectType in Session that match the criteria, in Oid order, loaded when
    /// first used (if LoadingEnabled) and again by Reload. Binding sees the properties of
    /// ObjectType and the changes of the objects in the list. An association collection (from a
    /// persistent object's property) holds the objects that refer to its owner.
    /// </summary>
    public class XPCollection : Component, IBindingList, ITypedList, ISupportInitialize
    {
        private readonly List<XPObject> items = new List<XPObject>();
        private readonly CriteriaOperator criteria;
        private readonly XPObject owner;
        private readonly string referenceProperty;
        private Session session;
        private Type objectType;
        private bool loaded;

        public XPCollection()
        {
            this.LoadingEnabled = true;
        }

        public XPCollection(IContainer container)
            : this()
        {
            container?.Add(this);
        }

        public XPCollection(Session session, Type objectType)
            : this(session, objectType, null)
        {
        }

        public XPCollection(Session session, Type objectType, CriteriaOperator criteria)
            : this()
        {
            this.session = session;
            this.objectType = objectType;
            this.criteria = criteria;
        }

        /// <summary>
        /// The association collection of <paramref name="owner"/>: the objects whose
        /// <paramref name="referenceProperty"/> refers to it.
        /// </summary>
        internal XPCollection(XPObject owner, Type objectType, string referenceProperty)
            : this(owner.Session, objectType, null)
        {
            this.owner = owner;
            this.referenceProperty = referenceProperty;
        }

        public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Setting another session empties the collection; it loads again when next used.
        /// </summary>
        public Session Session
        {
            get
            {
                return this.session;
            }
            set
            {
                if (this.session != value)
                {
                    this.session = value;
                    this.Reset();
                }
            }
        }

        /// <summary>
        /// Setting another type empties the collection; it loads again when next used.
        /// </summary>
        public Type ObjectType
        {
            get
            {
                return this.objectType;
            }
            set
            {
                if (this.objectType != value)
                {
                    this.objectType = value;
                    this.Reset();
                }
            }
        }

        /// <summary>
        /// Whether the collection reads its objects from the session. When false it holds only
        /// what is added to it.
        /// </summary>
        public bool LoadingEnabled { get; set; }

        public int Count
        {
            get
            {
                this.Load();
                return this.items.Count;
            }
        }

        bool IList.IsFixedSize => false;

        bool IList.IsReadOnly => false;

        bool ICollection.IsSynchronized => false;

        object ICollection.SyncRoot => this;

        bool IBindingList.AllowEdit => true;

        bool IBindingList.AllowNew => false;

        bool IBindingList.AllowRemove => true;

        bool IBindingList.IsSorted => false;

        ListSortDirection IBindingList.SortDirection => ListSortDirection.Ascending;

        PropertyDescriptor IBindingList.SortProperty => null;

        bool IBindingList.SupportsChangeNotification => true;

        bool IBindingList.SupportsSearching => false;

        bool IBindingList.SupportsSorting => false;

        public object this[int index]
        {
            get
            {
                this.Load();
                return this.items[index];
            }
            set
            {
                throw new NotSupportedException("Replacing an object of an XPCollection is not supported.");
            }
        }

        /// <summary>
        /// Adds a persistent object of the collection's session. In an association collection the
        /// object's reference is set to the owner.
        /// </summary>
        public int Add(object value)
        {
            var obj = value as XPObject ?? throw new ArgumentException("Only persistent objects can be added.", nameof(value));
            if (this.objectType != null && !this.objectType.IsInstanceOfType(obj))
            {
                throw new ArgumentException($"The collection holds {this.objectType.Name} objects, not {obj.GetType().Name}.", nameof(value));
            }
            if (this.session != null && obj.Session != this.session)
            {
                throw new InvalidOperationException("The object belongs to another session than the collection.");
            }
            if (this.session == null)
            {
                this.session = obj.Session;
            }
            if (this.objectType == null)
            {
                this.objectType = obj.GetType();
            }
            this.Load();
            if (this.owner != null)
            {
                ClassInfo.Get(obj.GetType()).FindMember(this.referenceProperty).SetValue(obj, this.owner);
            }
            var index = this.items.IndexOf(obj);
            if (index >= 0)
            {
                return index;
            }
            this.Append(obj);
            return this.items.Count - 1;
        }

        public int IndexOf(object value)
        {
            this.Load();
            return value is XPObject obj ? this.items.IndexOf(obj) : -1;
        }

        public bool Contains(object value)
        {
            return this.IndexOf(value) >= 0;
        }

        /// <summary>
        /// Takes the object out of the collection (not out of the database). In an association
        /// collection the object's reference is cleared.
        /// </summary>
        public void Remove(object value)
        {
            this.Load();
            if (this.owner != null && value is XPObject obj && ClassInfo.Same(obj.GetRawValue(this.referenceProperty), this.owner))
            {
                ClassInfo.Get(obj.GetType()).FindMember(this.referenceProperty).SetValue(obj, null);
            }
            var index = this.items.IndexOf(value as XPObject);
            if (index >= 0)
            {
                this.RemoveItemAt(index);
            }
        }

        public void RemoveAt(int index)
        {
            this.Remove(this[index]);
        }

        /// <summary>
        /// Reads the objects again from the database with the same criteria. The session's
        /// instances are kept, with their unsaved changes.
        /// </summary>
        public void Reload()
        {
            this.loaded = false;
            this.Load();
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        public IEnumerator GetEnumerator()
        {
            this.Load();
            return this.items.ToArray().GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            this.Load();
            ((ICollection)this.items).CopyTo(array, index);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            if (listAccessors != null && listAccessors.Length > 0)
            {
                return TypeDescriptor.GetProperties(listAccessors[listAccessors.Length - 1].PropertyType);
            }
            return this.objectType != null ? TypeDescriptor.GetProperties(this.objectType) : new PropertyDescriptorCollection(null);
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return this.objectType != null ? this.objectType.Name : string.Empty;
        }

        void IList.Clear()
        {
            this.Load();
            foreach (var obj in this.items)
            {
                obj.PropertyChanged -= this.Item_PropertyChanged;
            }
            this.items.Clear();
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException("Inserting at a position is not supported; use Add.");
        }

        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        object IBindingList.AddNew()
        {
            throw new NotSupportedException("AddNew is not supported.");
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotSupportedException("Sorting is not supported.");
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException("Searching is not supported.");
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        void IBindingList.RemoveSort()
        {
            throw new NotSupportedException("Sorting is not supported.");
        }

        internal bool IsAssociationOf(Type type, string property)
        {
            return this.owner != null && this.referenceProperty == property && this.objectType.IsAssignableFrom(type);
        }

        internal void AddFromAssociation(XPObject obj)
        {
            if (this.loaded && !this.items.Contains(obj))
            {
                this.Append(obj);
            }
        }

        internal void RemoveFromAssociation(XPObject obj)
        {
            var index = this.items.IndexOf(obj);
            if (index >= 0)
            {
                this.RemoveItemAt(index);
            }
        }

        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            this.ListChanged?.Invoke(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var obj in this.items)
                {
                    obj.PropertyChanged -= this.Item_PropertyChanged;
                }
                this.items.Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads the objects once, when loading is enabled and the session and type are known. An
        /// association collection keeps to the session's view: objects whose unsaved reference
        /// points elsewhere are left out, new or changed ones that point at the owner are in.
        /// </summary>
        private void Load()
        {
            if (this.loaded || !this.LoadingEnabled || this.session == null || this.objectType == null)
            {
                return;
            }
            var criteria = this.owner != null ? new OperandProperty(this.referenceProperty) == this.owner : this.criteria;
            var objects = this.session.Load(this.objectType, criteria);
            if (this.owner != null)
            {
                objects = objects.Where(o => ClassInfo.Same(o.GetRawValue(this.referenceProperty), this.owner)).ToList();
                foreach (var obj in this.session.ObjectsChangedInSession(this.objectType, this.referenceProperty))
                {
                    if (!objects.Contains(obj) && ClassInfo.Same(obj.GetRawValue(this.referenceProperty), this.owner))
                    {
                        objects.Add(obj);
                    }
                }
            }
            foreach (var obj in this.items)
            {
                obj.PropertyChanged -= this.Item_PropertyChanged;
            }
            this.items.Clear();
            foreach (var obj in objects)
            {
                obj.PropertyChanged += this.Item_PropertyChanged;
                this.items.Add(obj);
            }
            this.loaded = true;
        }

        private void Reset()
        {
            foreach (var obj in this.items)
            {
                obj.PropertyChanged -= this.Item_PropertyChanged;
            }
            this.items.Clear();
            this.loaded = false;
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        private void Append(XPObject obj)
        {
            obj.PropertyChanged += this.Item_PropertyChanged;
            this.items.Add(obj);
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, this.items.Count - 1));
        }

        private void RemoveItemAt(int index)
        {
            this.items[index].PropertyChanged -= this.Item_PropertyChanged;
            this.items.RemoveAt(index);
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var index = this.items.IndexOf((XPObject)sender);
            if (index >= 0 && this.objectType != null)
            {
                this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index, TypeDescriptor.GetProperties(this.objectType)[e.PropertyName]));
            }
        }
    }
}
