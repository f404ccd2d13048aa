// IIS stand-in: the property cache of a DirectoryEntry (System.DirectoryServices), read from the
// stand-in's metabase with IIS's inheritance and stored by CommitChanges.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IISStub;

namespace System.DirectoryServices
{
	/// <summary>
	/// The properties of one entry, each read on first use.
	/// </summary>
	public class PropertyCollection
	{
		private readonly DirectoryEntry entry;
		private readonly Dictionary<string, PropertyValueCollection> read = new Dictionary<string, PropertyValueCollection>(StringComparer.OrdinalIgnoreCase);

		internal PropertyCollection(DirectoryEntry entry)
		{
			this.entry = entry;
		}

		public PropertyValueCollection this[string propertyName]
		{
			get
			{
				PropertyValueCollection values;
				if (!read.TryGetValue(propertyName, out values))
				{
					values = new PropertyValueCollection(propertyName, Metabase.Use(false, root => Metabase.Get(entry.Bind(root), propertyName)));
					read[propertyName] = values;
				}
				return values;
			}
		}

		internal IEnumerable<PropertyValueCollection> Changed()
		{
			return read.Values.Where(v => v.changed).ToList();
		}

		internal PropertyValueCollection Pending(string propertyName)
		{
			PropertyValueCollection values;
			return read.TryGetValue(propertyName, out values) && values.changed ? values : null;
		}

		internal void Committed()
		{
			foreach (PropertyValueCollection values in read.Values)
				values.changed = false;
		}

		internal void Forget(string propertyName)
		{
			read.Remove(propertyName);
		}
	}

	/// <summary>
	/// The values of one property.
	/// </summary>
	public class PropertyValueCollection : IEnumerable
	{
		internal readonly List<object> values;
		internal bool changed;

		internal PropertyValueCollection(string propertyName, List<object> values)
		{
			PropertyName = propertyName;
			this.values = values;
		}

		public string PropertyName { get; private set; }

		/// <summary>
		/// Null for no value, the value for one, object[] for several. Set: null clears, an array
		/// other than a string replaces all, anything else becomes the one value.
		/// </summary>
		public object Value
		{
			get
			{
				if (values.Count == 0)
					return null;
				return values.Count == 1 ? values[0] : values.ToArray();
			}
			set
			{
				values.Clear();
				if (value is Array)
					values.AddRange(((Array)value).Cast<object>());
				else if (value != null)
					values.Add(value);
				changed = true;
			}
		}

		/// <summary>
		/// Setting the index Count appends.
		/// </summary>
		public object this[int index]
		{
			get { return values[index]; }
			set
			{
				if (index == values.Count)
					values.Add(value);
				else
					values[index] = value;
				changed = true;
			}
		}

		public int Count
		{
			get { return values.Count; }
		}

		public int Add(object value)
		{
			values.Add(value);
			changed = true;
			return values.Count - 1;
		}

		public void Remove(object value)
		{
			values.Remove(value);
			changed = true;
		}

		public bool Contains(object value)
		{
			return values.Contains(value);
		}

		public void Clear()
		{
			values.Clear();
			changed = true;
		}

		public IEnumerator GetEnumerator()
		{
			return values.GetEnumerator();
		}
	}
}
