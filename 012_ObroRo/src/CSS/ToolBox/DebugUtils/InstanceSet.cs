/*
 * Debug bookkeeping that records objects grouped by runtime type, each with the stack trace at the
 * moment it was added, so leftover instances can be listed later. Entries keep only weak
 * references, together with the object's ToString text and type captured at registration. The set
 * therefore does not keep objects alive and can still describe objects that have been collected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using ObroRo.CSS.ToolBox.Resources;

namespace ObroRo.CSS.ToolBox.DebugUtils
{
    public sealed class InstanceSet
    {
        public void Add(object instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            var instanceType = instance.GetType();

            List<InstanceInfo> instances;
            // A list is created the first time a type is seen, starting with capacity one.
            if (!_instances.TryGetValue(instanceType, out instances))
            {
                instances = new List<InstanceInfo>(1);
                _instances.Add(instanceType, instances);
            }

            instances.Add(new InstanceInfo(instance, Environment.StackTrace));
        }

        public bool Remove(object instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            var instanceType = instance.GetType();

            List<InstanceInfo> instances;
            if (!_instances.TryGetValue(instanceType, out instances))
            {
                return false;
            }

            if (instances.Count == 1)
            {
                return _instances.Remove(instanceType);
            }

            // Matching is by reference identity against the weak target. If no entry matches,
            // FirstOrDefault gives null, List.Remove finds nothing and the method returns false.
            return instances.Remove(instances.Where(x => ReferenceEquals(x.Instance.Target, instance)).FirstOrDefault());
        }

        public void Clear()
        {
            _instances.Clear();
        }

        public InstanceInfo[] GetItems()
        {
            // Flattens all types into one array. Items whose objects have been collected are still
            // included with their captured text.
            return _instances.SelectMany(x => x.Value).ToArray();
        }

        public sealed class InstanceInfo
        {
            public InstanceInfo(object instance, string stackTrace)
            {
                if (instance == null)
                {
                    throw new ArgumentNullException("instance");
                }

                Instance = new WeakReference(instance);
                // Text and type are captured now because the weak target may be gone by the time
                // the entry is printed.
                ObjectString = instance.ToString();
                Type = instance.GetType();
                StackTrace = stackTrace ?? string.Empty;
            }

            #region Properties
            public string ObjectString { get; private set; }
            public Type Type { get; private set; }
            public string StackTrace { get; private set; }
            public WeakReference Instance { get; private set; }
            #endregion

            public override string ToString()
            {
                return string.Format(CultureInfo.InvariantCulture,
                    NonLocalizableStrings.ObjectInstanceInfoFormatString,
                    ObjectString,
                    Type,
                    StackTrace);
            }
        }

        private readonly Dictionary<Type, List<InstanceInfo>> _instances = new Dictionary<Type, List<InstanceInfo>>();
    }
}
