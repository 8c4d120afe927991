namespace ObroRo.Common.Presentation.UISettings
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Xml.Linq;

    using ObroRo.Common.Presentation.UISettings.Exceptions;
    using ObroRo.Common.Presentation.Resources;

    /// <summary>
    /// This global bag that represents arbitrary UI props, which are defined by title and name.
    /// Note that the bag supports a hierarchical structure, in which root bag may have sub bags.
    /// For instance, there may be the following structure:
    /// 1. Root
    ///     1.1. Variant 1
    ///     1.2. Variant 2
    ///         1.2.1. Subvariant 1
    ///         1.2.2. Subvariant 2
    /// </summary>
    [Serializable]
    public class UIPropertyBag : IDictionary<string, string>
    {
        // Sub bag is identified with property name prefix. For example, sub bag 'Subvariant 1' of parent bag
        // 'Variant 2' of root bag 'Root' will be identified by 'Root$Variant 2$Subvariant 1'.
        private const string SubBagSeparator = "$";

        /// <summary>
        /// Locker for interworking with storage.
        /// </summary>
        private readonly object _locker;

        private IDictionary<string, string> _storage;

        /// <summary>
        /// Sub bag name that actually is the key (prefix) for the hierarchy of properties.
        /// </summary>
        private readonly string _prefix;

        /// <summary>
        /// Every bag in one hierarchy shares the storage dictionary and the lock object, and
        /// differs only by prefix. A null or empty prefix throws ArgumentNullException.
        /// </summary>
        private UIPropertyBag(string prefix, IDictionary<string, string> storage, object locker)
        {
            if (string.IsNullOrEmpty(prefix))
            {
                throw new ArgumentNullException("prefix");
            }

            if (storage == null)
            {
                throw new ArgumentNullException("storage");
            }

            if (locker == null)
            {
                throw new ArgumentNullException("locker");
            }

            // The separator is appended so a prefix cannot match a longer name. "Root$" does not
            // match keys under "Root2$", and "Root$Variant 2$" does not match keys under
            // "Root$Variant 20$".
            this._prefix = prefix + SubBagSeparator;
            this._storage = storage;
            this._locker = locker;
        }

        /// <summary>
        /// Creates root UI bag that is the root of plenty hierarchy of sub bags.
        /// </summary>
        /// <param name="rootName">Root bag name.</param>
        /// <returns>Root UI variant.</returns>
        public static UIPropertyBag CreateRootBag(string rootName)
        {
            // Each root gets its own dictionary and lock, so bags under different roots never see
            // each other's keys.
            return new UIPropertyBag(rootName, new Dictionary<string, string>(), new object());
        }

        /// <summary>
        /// Creates sub bag of current bag.
        /// </summary>
        /// <param name="subBagName">Sub bag name.</param>
        /// <returns>Sub bag.</returns>
        public UIPropertyBag CreateSubBag(string subBagName)
        {
            if (string.IsNullOrEmpty(subBagName))
            {
                throw new ArgumentNullException("subBagName");
            }

            // The sub bag writes into the parent's storage under a longer prefix, so its keys are
            // also part of the parent. From "Root$", the key "Root$Variant 2$Subvariant 1$X"
            // enumerates as "Variant 2$Subvariant 1$X". The parent's Count and Clear include it
            // too.
            return new UIPropertyBag(this._prefix + subBagName, this._storage, this._locker);
        }

        /// <summary>
        /// Bounds passed object that implements <see cref="INotifyPropertyChanged"/> with current UI props bag.
        /// It means that all properties of passed <paramref name="source"/> that marked with 
        /// <see cref="BoundWithUIPropertyBagAttribute"/> will be linked with props of bag.
        /// </summary>
        /// <typeparam name="TSource">Type of object, that should be bound with UI Props.</typeparam>
        /// <param name="source">Bound object.</param>
        /// <param name="updateSourceProps">Specifies whether bound properties should be updated with values from UI Props bag.</param>
        public void Bind<TSource>(TSource source, bool updateSourceProps) where TSource : class, INotifyPropertyChanged
        {
            // Properties are looked up on the static type TSource, not the runtime type. A marked
            // property declared only on a derived class is not bound.
            PropertyInfo[] bindableProps = GetBindableProps(typeof(TSource));

            if (bindableProps.Length == 0)
            {
                return;
            }

            // Each getter is compiled against this source instance, so the change handler can read
            // the new value without reflection.
            Dictionary<string, Func<object>> boundGetters = bindableProps.ToDictionary(prop => prop.Name, prop => CreatePropertyGetter(source, prop));

            // The source is loaded from the bag before the handler is attached. Any
            // PropertyChanged raised while loading therefore does not write back into the bag.
            if (updateSourceProps)
            {
                foreach (PropertyInfo bindableProp in bindableProps)
                {
                    UpdateSourceProp(source, bindableProp);
                }
            }

            source.PropertyChanged += (s, e) =>
            {
                this.UpdateBoundProp(boundGetters, e.PropertyName);
            };
        }

        /// <summary>
        /// Create bound instance property with current UI props bag.
        /// It means that passed property of passed <paramref name="source"/> will be linked with prop of bag.
        /// </summary>
        /// <typeparam name="TSource">Type of object, that should be bound with UI Props.</typeparam>
        /// <param name="source">Bound object.</param>
        /// <param name="property">The property to bind.</param>
        /// <param name="updateSourceProp">Specify whether property should be updated with values from UI Props bag.</param>
        public void BindProperty<TSource>(TSource source, PropertyInfo property, bool updateSourceProp) where TSource : class, INotifyPropertyChanged
        {
            // The property must be declared on TSource or one of its base types. Otherwise
            // ArgumentOutOfRangeException is thrown before anything is bound.
            if (!property.DeclaringType.IsAssignableFrom(typeof(TSource)))
            {
                throw new ArgumentOutOfRangeException("property");
            }

            var boundGetter = CreatePropertyGetter(source, property);

            if (updateSourceProp)
            {
                UpdateSourceProp(source, property);
            }

            // The name is copied into a local so the handler compares strings only and does not
            // hold the PropertyInfo.
            var boundPropName = property.Name;

            source.PropertyChanged += (s, e) =>
            {
                this.UpdateBoundProp(boundGetter, boundPropName, e.PropertyName);
            };
        }

        private void UpdateBoundProp(Dictionary<string, Func<object>> boundGetters, string changedPropName)
        {
            Func<object> boundProperyGetter;

            // Change notifications for unmarked properties are ignored.
            if (boundGetters.TryGetValue(changedPropName, out boundProperyGetter))
            {
                this[GetBoundPropertyKey(changedPropName)] = UIPropertyConverter.ConvertToString(boundProperyGetter(), string.Empty);
            }
        }

        private void UpdateBoundProp(Func<object> boundPropertyGetter, string boundPropName, string changedPropName)
        {
            if (changedPropName == boundPropName)
            {
                this[GetBoundPropertyKey(boundPropName)] = UIPropertyConverter.ConvertToString(boundPropertyGetter(), string.Empty);
            }
        }

        /// <summary>
        /// The value comes from the bag key, or from the attribute's DefaultValue when the key is
        /// missing. If neither exists, the property is left unchanged.
        /// </summary>
        private void UpdateSourceProp(object source, PropertyInfo prop)
        {
            String propValueAsString;

            if (!this.TryGetValue(GetBoundPropertyKey(prop.Name), out propValueAsString))
            {
                // At most one attribute can be present, because AttributeUsage does not allow
                // multiples, so SingleOrDefault does not throw here.
                var propUIBindAttribute = prop.GetCustomAttributes(typeof(BoundWithUIPropertyBagAttribute), true).Cast<BoundWithUIPropertyBagAttribute>().SingleOrDefault();

                if (propUIBindAttribute != null)
                {
                    // if UI prop is not yet defined, use default one - if it is defined
                    propValueAsString = propUIBindAttribute.DefaultValue;
                }
            }

            // An empty string is applied only to string properties. For other types, an empty
            // value leaves the property as it is.
            if (!String.IsNullOrEmpty(propValueAsString)          // not an empty string
                || prop.PropertyType == typeof(string) && propValueAsString != null)  // or string but not null
            {
                var convertedPropValue = UIPropertyConverter.ConvertFromString(propValueAsString, prop.PropertyType, null);

                // A null result from the converter also leaves the property unchanged.
                if (convertedPropValue != null)
                {
                    prop.SetValue(source, convertedPropValue, null);
                }
            }
        }

        /// <summary>
        /// For property "Width" in bag "Root", the full storage key is
        /// "Root$[BoundProperty:Width]".
        /// </summary>
        private static string GetBoundPropertyKey(string propertyName)
        {
            return string.Format(CultureInfo.InvariantCulture, "[BoundProperty:{0}]", propertyName);
        }

        /// <summary>
        /// The instance is captured as a constant, so the delegate keeps the source alive. Convert
        /// boxes value-type properties to object.
        /// </summary>
        private static Func<object> CreatePropertyGetter(object instance, PropertyInfo propertyInfo)
        {
            var instanceExpression = Expression.Constant(instance);
            var propertyExpression = Expression.Property(instanceExpression, propertyInfo);
            var converted = Expression.Convert(propertyExpression, typeof(object));
            var lambda = Expression.Lambda<Func<object>>(converted);
            return lambda.Compile();
        }

        /// <summary>
        /// Only public properties are considered. The attribute is also found when it is declared
        /// on an overridden base property.
        /// </summary>
        private static PropertyInfo[] GetBindableProps(Type sourceType)
        {
            return sourceType.GetProperties().Where(prop => prop.GetCustomAttributes(typeof(BoundWithUIPropertyBagAttribute), true).Any()).ToArray();
        }

        private string GetFullKey(string partialKey)
        {
            return this._prefix + partialKey;
        }

        #region Implementation of ICollection<KeyValuePair<string,string>>

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            // Keys are returned with this bag's prefix removed, and descendants' keys keep their
            // sub bag names.
            return this._storage.Where(pair => pair.Key.StartsWith(this._prefix)).Select(pair => new KeyValuePair<string, string>(pair.Key.Substring(this._prefix.Length), pair.Value)).GetEnumerator();
        }

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        public void Add(KeyValuePair<string, string> item)
        {
            lock (this._locker)
            {
                // Add throws ArgumentException when the key already exists, whereas the indexer
                // setter overwrites.
                this._storage.Add(this.GetFullKey(item.Key), item.Value);
            }
        }

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        public void Clear()
        {
            lock (this._locker)
            {
                // The keys are copied to an array first, because removing from a Dictionary while
                // enumerating it throws. Descendants' keys are removed as well.
                string[] keysToRemove = this._storage.Where(pair => pair.Key.StartsWith(this._prefix)).Select(pair => pair.Key).ToArray();
                
                foreach (var keyToRemove in keysToRemove)
                {
                    this._storage.Remove(keyToRemove);
                }
            }
        }

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        bool ICollection<KeyValuePair<string, string>>.Contains(KeyValuePair<string, string> item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        void ICollection<KeyValuePair<string, string>>.CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        bool ICollection<KeyValuePair<string, string>>.Remove(KeyValuePair<string, string> item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        public int Count
        {
            get
            {
                lock (this._locker)
                {
                    // The count includes keys of all descendant bags.
                    return this._storage.Count(p => p.Key.StartsWith(this._prefix));
                }
            }
        }

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        public bool IsReadOnly
        {
            get { return this._storage.IsReadOnly; }
        }

        #endregion

        #region Implementation of IDictionary<string, string>

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        public bool ContainsKey(string key)
        {
            lock (this._locker)
            {
                return this._storage.ContainsKey(this.GetFullKey(key));
            }
        }

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        public void Add(string key, string value)
        {
            lock (this._locker)
            {
                this._storage.Add(this.GetFullKey(key), value);
            }
        }

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        public bool Remove(string key)
        {
            lock (this._locker)
            {
                return this._storage.Remove(this.GetFullKey(key));
            }
        }

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        public bool TryGetValue(string key, out string value)
        {
            lock (this._locker)
            {
                return this._storage.TryGetValue(this.GetFullKey(key), out value);
            }
        }

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string result;
                // A missing key reads as an empty string instead of throwing KeyNotFoundException.
                return this.TryGetValue(key, out result) ? result : string.Empty;
            }
            set
            {
                lock (this._locker)
                {
                    // Null is stored as an empty string, so values written through the indexer are
                    // never null.
                    this._storage[this.GetFullKey(key)] = value ?? string.Empty;
                }
            }

        }

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        ICollection<string> IDictionary<string, string>.Keys
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// This member is internal to the Framework.
        /// </summary>
        ICollection<string> IDictionary<string, string>.Values
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region Serialization/Deserialization

        /// <summary>
        /// Serialize bag to <see cref="XContainer">XML container</see>.
        /// </summary>
        /// <returns>XML container that represents bag.</returns>
        public XDocument Serialize()
        {
            try
            {
                lock (this._locker)
                {
                    // The whole shared storage is written with full keys, whichever bag this is
                    // called on. That includes parent and sibling keys. Each entry becomes
                    // <Property Name="full key" Value="..."/> under one <PropertyList>.
                    return new XDocument(new XElement("PropertyList",
                                                      from prop in this._storage
                                                      select
                                                          new XElement("Property",
                                                                       new XAttribute("Name", prop.Key),
                                                                       new XAttribute("Value", prop.Value))));
                }
            }
            catch (Exception)
            {
                throw new UIPropertyBagSerializationException(NonLocalizableStrings.CannotSerializeUIPropertiesFromXML);
            }
        }

        /// <summary>
        /// Deserializes bag from <see cref="XDocument">XML document</see>.
        /// </summary>
        /// <param name="xml">XML document that represents bag.</param>
        public void Deserialize(XDocument xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            try
            {
                // PropertyList may sit at any depth. More than one throws
                // InvalidOperationException, which is wrapped below. When none exists, the bag is
                // left unchanged.
                var propertyList = xml.Descendants("PropertyList").SingleOrDefault();

                if (propertyList == null)
                {
                    return;
                }

                lock (this._locker)
                {
                    // The storage contents are replaced as a whole, for all prefixes, not just this bag's.
                    // Entries missing Name or Value are skipped. A duplicate Name makes
                    // ToDictionary throw, which is wrapped below.
                    var loaded = (from prop in propertyList.Descendants("Property")
                                    select new { prop, name = prop.Attribute("Name") }
                                    into a
                                    select new { a, value = a.prop.Attribute("Value") } into a
                                    where a.a.name != null && a.value != null
                                    select new KeyValuePair<string, string>(a.a.name.Value, a.value.Value)).ToDictionary(pair => pair.Key, pair => pair.Value);

                    this._storage.Clear();

                    foreach (var pair in loaded)
                    {
                        this._storage.Add(pair.Key, pair.Value);
                    }
                }
            }
            catch (Exception e)
            {
                throw new UIPropertyBagSerializationException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.CannotDeserializeUIPropertiesFromXMLFormatString, xml), e);
            }
        }

        /// <summary>
        /// Deserializes bag from XML string.
        /// </summary>
        /// <param name="xml">XML document in string representation.</param>
        public void Deserialize(string xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            XDocument xmlDocument;

            try
            {
                // Parse errors are wrapped together with the input text, so callers only need to
                // catch UIPropertyBagSerializationException.
                xmlDocument = XDocument.Parse(xml);
            }
            catch (Exception e)
            {
                throw new UIPropertyBagSerializationException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.CannotDeserializeUIPropertiesFromXMLFormatString, xml), e);
            }

            // Parsing is done outside the lock. Only the storage refill in the XDocument overload
            // takes it.
            this.Deserialize(xmlDocument);
        }

        #endregion   
    }
}
