/*
 * An IDictionary with string keys, built on NameObjectCollectionBase, that ValidationErrors uses
 * for its error and validator-state maps. Entries keep insertion order and are read by index. The
 * enumerator walks them by position and returns DictionaryEntry pairs of key and value. Each
 * enumerator copies the version field when created and compares it again on MoveNext and Reset.
 */
namespace TALVEREL.API.BusinessRulesLedger.UIData
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Runtime.Serialization;

    [Serializable]
    public class ValidatableDictionaryEnumerator : IDictionaryEnumerator, IEnumerator {
        internal int expectedVersion;
        internal int pos;
        internal ValidatableDictionary target;

        internal ValidatableDictionaryEnumerator(ValidatableDictionary target) {
            this.target = target;
            this.expectedVersion = target.version;
            this.pos = -1;
        }

        /// <summary>
        /// With two entries, pos goes from -1 to 0 and then to 1, returning true each time. The
        /// third call parks it at 2 (Count) and returns false, and later calls keep returning
        /// false.
        /// </summary>
        public bool MoveNext() {
            if (this.expectedVersion != this.target.version) {
                throw new InvalidOperationException("InvalidOperation_EnumFailedVersion");
            }
            if (this.pos < (this.target.Count - 1)) {
                this.pos++;
                return true;
            }
            this.pos = this.target.Count;
            return false;
        }

        public void Reset() {
            if (this.expectedVersion != this.target.version) {
                throw new InvalidOperationException("InvalidOperation_EnumFailedVersion");
            }
            this.pos = -1;
        }


        // Properties
        public DictionaryEntry Entry {
            // Entry, Key and Value are valid only after MoveNext has returned true; before the
            // first call or past the end they throw.
            get {
                if ((this.pos < 0) || (this.pos >= this.target.Count)) {
                    throw new InvalidOperationException("InvalidOperation_EnumOpCantHappen");
                }
                return new DictionaryEntry(this.target.GetKey(this.pos), this.target.GetValue(this.pos));
            }
        }

        public object Current {
            get {
                return this.Entry;
            }
        }

        public object Key {
            get {
                if ((this.pos < 0) || (this.pos >= this.target.Count)) {
                    throw new InvalidOperationException("InvalidOperation_EnumOpCantHappen");
                }
                return this.target.GetKey(this.pos);
            }
        }

        public object Value {
            get {
                if ((this.pos < 0) || (this.pos >= this.target.Count)) {
                    throw new InvalidOperationException("InvalidOperation_EnumOpCantHappen");
                }
                return this.target.GetValue(this.pos);
            }
        }
    }
    
    [Serializable]
    public class ValidatableDictionary : NameObjectCollectionBase, IDictionary, ICollection, IEnumerable, ISerializable, IDeserializationCallback {
        internal int version;

        public ValidatableDictionary() {
        }

        public ValidatableDictionary(IComparer comparer) : base((IHashCodeProvider)null, comparer) {
        }


        public virtual void Add(object key, object value) {
            if (key == null) {
                throw new ArgumentNullException("key");
            }
            // Keys must be strings, since any other type fails the cast. NameObjectCollectionBase
            // keeps duplicate keys as separate entries, and a lookup by key returns the first one.
            base.BaseAdd((string)key, value);
        }

        public virtual void Clear() {
            base.BaseClear();
        }

        public virtual bool Contains(object key) {
            // Returns false for a null key and also for a key whose value is null, because BaseGet
            // returns null in both cases.
            return (key != null) && (base.BaseGet((string)key) != null);
        }

        /// <summary>
        /// Replaces the base enumeration of keys, so a foreach over the dictionary gets
        /// DictionaryEntry items, which DataRowset reads through IDictionaryEnumerator.
        /// </summary>
        public override IEnumerator GetEnumerator() {
            return new ValidatableDictionaryEnumerator(this);
        }

        IDictionaryEnumerator IDictionary.GetEnumerator() {
            return new ValidatableDictionaryEnumerator(this);
        }

        internal string GetKey(int index) {
            return base.BaseGetKey(index);
        }

        internal object GetValue(int index) {
            return base.BaseGet(index);
        }

        public virtual void Remove(object key) {
            if (key == null) {
                throw new ArgumentNullException("key");
            }
            base.BaseRemove((string)key);
        }


        // Properties
        public virtual bool IsFixedSize {
            get {
                return false;
            }
        }

        public new virtual bool IsReadOnly {
            get {
                return false;
            }
        }

        public virtual object this[object key] {
            get {
                // A missing key returns null instead of throwing.
                return base.BaseGet((string)key);
            }
            set {
                if (key == null) {
                    throw new ArgumentNullException("key");
                }
                // BaseSet replaces the value of the first entry with that key, or adds an entry
                // when there is none.
                base.BaseSet((string)key, value);
            }
        }

        public new virtual ICollection Keys {
            get {
                // Returns a string array of the keys, hiding the base Keys collection.
                return base.BaseGetAllKeys();
            }
        }

        public virtual ICollection Values {
            get {
                return base.BaseGetAllValues();
            }
        }
    }

}
