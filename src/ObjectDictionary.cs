/*
 * Keeps a list of T objects filled from string-keyed dictionaries. Add creates a T and copies in
 * each dictionary value whose key matches a public field name, converted with Convert.ChangeType.
 * Update copies values into the most recently added item instead, and null and nested-dictionary
 * values are skipped.
 */
using System.Collections.Generic;
using System.Reflection;
using System;

public class ObjectDictionary<T>  where T : new() {
		List<T> lstData = new List<T> ();
		public void Add(object obj){
				// For a reference type default(T) is null, so a new T is constructed.
				T item = default(T) != null ? default(T) : new T ();
				SetData (obj, item);
				lstData.Add (item);
		}

		void SetData(object obj, T item){
				Type type = item.GetType ();
				// obj is expected to be a Dictionary<string,object>, and a value such as 5L
				// converts to an int field as 5, while an unconvertible value makes ChangeType
				// throw.
				Dictionary<string,object> fieldsVal = obj as Dictionary<string,object>;
				FieldInfo[] fieldInfors = type.GetFields ();
				foreach(var info in fieldInfors){
						string keyMapp = info.Name;
						if (fieldsVal.ContainsKey (keyMapp) && fieldsVal [keyMapp] != null &&
								!fieldsVal [keyMapp].GetType ().Equals (typeof(Dictionary<string,object>)))
								info.SetValue (item, Convert.ChangeType (fieldsVal [keyMapp], info.FieldType));
				}
		}

		public void Update(object obj){
				if(lstData.Count > 0){
						var lastItem = lstData[lstData.Count-1];
						SetData(obj, lastItem);
				}
		}

		public T this[int index] {
				get { return lstData[index]; }
		}

		/// <summary>
		/// Returns the internal list itself, so changes through it affect this collection.
		/// </summary>
		public List<T> ToArary(){
				return lstData;
		}

		public T Top {
				get {
						// Returns default(T) when nothing has been added.
						if(lstData.Count > 0){
								return lstData[lstData.Count-1];
						}
						return default(T);
				}
		}
}
