// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the file format of the stand-in, a plain XML document of its own (not the native format). Each object is an
// element; its settable simple properties are attributes (enums as numbers, times in round-trip form), stream
// data is base64 text, and event values keep their type ("Kind") so they read back as what was put in.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    internal static class PlainFormat
    {
        private const string KindAttribute = "Kind";
        private const string BytesKind = "Bytes";
        private const string ArrayKind = "Array";
        private const string NullKind = "Null";
        private const string ItemElement = "Item";

        #region Files

        /// <summary>
        /// Writes the element as the whole file. Without overwrite, a file that already holds data is refused
        /// (an empty file, such as a fresh temporary file, is filled).
        /// </summary>
        public static void Save(XElement root, string fileName, bool overwrite)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }
            if (!overwrite && File.Exists(fileName) && new FileInfo(fileName).Length > 0)
            {
                throw new IOException(string.Format(CultureInfo.InvariantCulture, "The file {0} already exists.", fileName));
            }
            using (var file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                new XDocument(root).Save(file);
            }
        }

        public static XElement Load(string fileName, string rootName)
        {
            XElement root;
            using (var file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                root = XDocument.Load(file).Root;
            }
            if (root == null || root.Name != rootName)
            {
                throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "{0} is not a {1} file.", fileName, rootName));
            }
            return root;
        }

        #endregion

        #region Properties

        /// <summary>Writes the public settable properties of simple type as attributes.</summary>
        public static XElement WriteProperties(object source, XElement element)
        {
            foreach (var property in SimpleProperties(source.GetType()))
            {
                var value = property.GetValue(source, null);
                if (value != null)
                {
                    element.SetAttributeValue(property.Name, Format(value));
                }
            }
            return element;
        }

        public static void ReadProperties(object target, XElement element)
        {
            foreach (var property in SimpleProperties(target.GetType()))
            {
                var attribute = element.Attribute(property.Name);
                if (attribute != null)
                {
                    property.SetValue(target, Parse(property.PropertyType, attribute.Value), null);
                }
            }
        }

        private static PropertyInfo[] SimpleProperties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType))
                .ToArray();
        }

        private static bool IsSimple(Type type)
        {
            return type.IsEnum || type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal);
        }

        #endregion

        #region Values

        public static string Format(object value)
        {
            if (value is Enum)
            {
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            }
            if (value is double)
            {
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            }
            if (value is float)
            {
                return ((float)value).ToString("R", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static object Parse(Type type, string text)
        {
            if (type.IsEnum)
            {
                return Enum.ToObject(type, Parse(Enum.GetUnderlyingType(type), text));
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes a value of any simple type, a byte array or an array of values, with its kind.
        /// </summary>
        public static XElement WriteValue(XElement element, object value)
        {
            if (value == null)
            {
                element.SetAttributeValue(KindAttribute, NullKind);
            }
            else if (value is byte[])
            {
                element.SetAttributeValue(KindAttribute, BytesKind);
                element.Value = Convert.ToBase64String((byte[])value);
            }
            else if (value is Array)
            {
                element.SetAttributeValue(KindAttribute, ArrayKind + ":" + value.GetType().GetElementType().FullName);
                foreach (var item in (Array)value)
                {
                    element.Add(WriteValue(new XElement(ItemElement), item));
                }
            }
            else if (IsSimple(value.GetType()))
            {
                element.SetAttributeValue(KindAttribute, value.GetType().FullName);
                element.Value = Format(value);
            }
            else
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "A value of type {0} cannot be saved.", value.GetType()));
            }
            return element;
        }

        public static object ReadValue(XElement element)
        {
            string kind = (string)element.Attribute(KindAttribute);
            if (kind == NullKind)
            {
                return null;
            }
            if (kind == BytesKind)
            {
                return Convert.FromBase64String(element.Value);
            }
            if (kind.StartsWith(ArrayKind + ":", StringComparison.Ordinal))
            {
                var items = element.Elements(ItemElement).ToArray();
                var array = Array.CreateInstance(TypeOf(kind.Substring(ArrayKind.Length + 1)), items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(ReadValue(items[i]), i);
                }
                return array;
            }
            return Parse(TypeOf(kind), element.Value);
        }

        private static Type TypeOf(string name)
        {
            return Type.GetType(name) ?? typeof(PlainFormat).Assembly.GetType(name)
                ?? typeof(LifenetInterfaceDefs.EventValue).Assembly.GetType(name, true);
        }

        #endregion

        #region Data

        public static XElement WriteData(string name, StreamData data)
        {
            return new XElement(name, Convert.ToBase64String(data.ToArray()));
        }

        public static void ReadData(XElement element, StreamData data)
        {
            data.Assign(element == null ? new byte[0] : Convert.FromBase64String(element.Value));
        }

        #endregion
    }
}
