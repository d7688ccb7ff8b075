/*
 * Generic base for a list-backed data store whose subclasses supply Load and Save. LoadData clears
 * the list under a lock and then calls Load, while SaveData forwards straight to Save. Callers
 * read and change the same Items that Load fills, through an indexer, enumeration and simple list
 * operations.
 */
namespace CyveNex
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// This class is used to centralise the management of managing configuration load/save operations.
    /// </summary>
    public class ManageData<T> : IEnumerable
    {
        /// <summary>
        /// Shared with subclasses, which may fill it or replace it with a new list object inside
        /// Load.
        /// </summary>
        protected List<T> Items;
        public T this[int index]
        {
            get
            {
                return Get(index);
            }
            set
            {
                Items[index] = value;
            }
        }
        /// <summary>
        /// Out-of-range indexes, such as -1 or Count, go through Cast(null) instead of throwing.
        /// The indexer setter uses the list directly, so it throws for those indexes.
        /// </summary>
        public T Get(int index)
        {
            if (Items.Count > index && index >= 0)
                return Items[index];
            else
                return Cast(null);
        }
        protected static T Cast(object o)
        {
            return (T)o;
        }
        public ManageData()
        {
            Items = new List<T>();
        }
        public bool Error { get; set; }

        public virtual bool LoadData()
        {
            return LoadData(null);
        }

        /// <summary>
        /// Error takes the value Load returns, and that same value is returned to the caller.
        /// Exceptions from Load are rethrown unchanged.
        /// </summary>
        public virtual bool LoadData(object obj)
        {
            try
            {
                lock (Items)
                {
                    Items.Clear();
                    Error = Load(obj);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return Error;
        }
        /// <summary>
        /// Subclasses must override both Load and Save, because the base versions throw.
        /// </summary>
        protected virtual bool Load(Object obj)
        {
            throw new Exception("Overide method");
        }

        public virtual bool SaveData(object obj)
        {
            return Save(obj);
        }
        protected virtual bool Save(Object obj)
        {
            throw new Exception("Overide method");
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public void Clear()
        {
            Items.Clear();
        }

        public void Add(T t)
        {
            Items.Add(t);
        }

        public void RemoveAt(int i)
        {
            Items.RemoveAt(i);
        }

        public void Sort()
        {
            Items.Sort();
        }
    }
}
