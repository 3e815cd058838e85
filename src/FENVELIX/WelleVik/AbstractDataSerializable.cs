// Data kept in a file under the data folder: saved through ISerializable as JSON entries, loaded once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using MiniJSON;
using UnityEngine;

namespace FENVELIX.WelleVik
{
    [Serializable]
    public abstract class AbstractDataSerializable<T> : ISerializable where T : AbstractDataSerializable<T>
    {
        /// <summary>
        /// Filled by the first Instance read and reused for the rest of the run; it is never
        /// cleared here.
        /// </summary>
        private static T instance;

        protected abstract string FileName { get; }

        protected AbstractDataSerializable()
        {
        }

        /// <summary>
        /// Restores every saved field of the subclass from the entries.
        /// </summary>
        protected AbstractDataSerializable(SerializationInfo info, StreamingContext context)
        {
            // An entry whose name matches no saved field is skipped, so a field that has been
            // renamed or removed is dropped from an old file. Fields that have no entry keep
            // whatever construction gave them.
            foreach (SerializationEntry entry in info)
            {
                FieldInfo field = FindField(entry.Name);
                if (field != null)
                {
                    // SetValue needs a value of the field's type; Load rebuilds each value with
                    // ConvertValue to the type stored beside it.
                    field.SetValue(this, entry.Value);
                }
            }
        }

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Load();
                }
                return instance;
            }
        }

        private string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        /// <summary>
        /// Virtual, so a subclass can add or drop entries. By default it writes one entry per field
        /// from SavedFields.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (FieldInfo field in SavedFields())
            {
                // The declared field type is recorded, not the runtime type, and Load converts
                // back to that declared type.
                info.AddValue(field.Name, field.GetValue(this), field.FieldType);
            }
        }

        /// <summary>
        /// Saves this object to its file.
        /// </summary>
        public void Serializable()
        {
            // Each entry becomes a JSON object with name, an assembly-qualified type string and a
            // plain value. For example, an int field coins holding 5 is saved with value 5 and the
            // type string of Int32.
            SerializationInfo info = new SerializationInfo(typeof(T), new FormatterConverter());
            GetObjectData(info, new StreamingContext(StreamingContextStates.File));
            List<object> entries = new List<object>();
            foreach (SerializationEntry entry in info)
            {
                Dictionary<string, object> item = new Dictionary<string, object>();
                item["name"] = entry.Name;
                item["type"] = entry.ObjectType.AssemblyQualifiedName;
                item["value"] = Utils.ToPlainValue(entry.Value);
                entries.Add(item);
            }
            // Write errors are only logged. The caller gets no failure signal, and whatever file
            // was there before is left in place.
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, Json.Serialize(entries), Encoding.UTF8);
            }
            catch (Exception e)
            {
                Debug.LogWarning(string.Format("Could not save {0}: {1}", FileName, e.Message));
            }
        }

        private static T Load()
        {
            // This object is made without running any constructor and is used only to reach
            // FilePath. FileName must therefore not depend on state that construction sets.
            T empty = (T)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(T));
            string path = empty.FilePath;
            if (File.Exists(path))
            {
                try
                {
                    SerializationInfo info = new SerializationInfo(typeof(T), new FormatterConverter());
                    foreach (IDictionary item in (IList)Json.Deserialize(File.ReadAllText(path, Encoding.UTF8)))
                    {
                        // An entry whose type string no longer resolves is left out rather than
                        // failing the whole load.
                        Type type = Type.GetType((string)item["type"]);
                        if (type != null)
                        {
                            info.AddValue((string)item["name"], Utils.ConvertValue(item["value"], type, true), type);
                        }
                    }
                    // T must declare a (SerializationInfo, StreamingContext) constructor. Without
                    // one, ctor is null, Invoke throws, and the catch below falls back to a fresh
                    // object.
                    ConstructorInfo ctor = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                        null, new Type[] { typeof(SerializationInfo), typeof(StreamingContext) }, null);
                    return (T)ctor.Invoke(new object[] { info, new StreamingContext(StreamingContextStates.File) });
                }
                catch (Exception e)
                {
                    // Invoke wraps exceptions from the constructor in TargetInvocationException,
                    // so the inner message is the useful one.
                    Debug.LogWarning(string.Format("Could not load {0}: {1}", path, (e.InnerException ?? e).Message));
                }
            }
            // Used when the file is missing or unreadable. Passing true allows a non-public
            // parameterless constructor.
            return (T)Activator.CreateInstance(typeof(T), true);
        }

        private IEnumerable<FieldInfo> SavedFields()
        {
            // The walk goes from the runtime type up through its bases and stops before this base
            // class. DeclaredOnly keeps each field from being listed once per level.
            for (Type t = GetType(); t != null && t != typeof(AbstractDataSerializable<T>); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields marked NonSerialized and fields of delegate type are never saved.
                    if (!field.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        /// <summary>
        /// This is a linear scan for each loaded entry. If two classes in the chain declare the
        /// same name, the most derived one is found first.
        /// </summary>
        private FieldInfo FindField(string name)
        {
            foreach (FieldInfo field in SavedFields())
            {
                if (field.Name == name)
                {
                    return field;
                }
            }
            return null;
        }
    }
}
