// IIS stand-in: the members of System.DirectoryServices that IISOperate calls, on IIS:// paths of
// the stand-in's metabase (Metabase.cs) in place of IIS's ADSI provider.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using IISStub;

namespace System.DirectoryServices
{
	/// <summary>
	/// One metabase key, named by a path such as IIS://localhost/W3SVC/1/ROOT. It is bound on each
	/// use, so a missing key throws then and not here.
	/// </summary>
	public class DirectoryEntry : IDisposable
	{
		internal readonly string server;
		internal readonly string keyPath;
		private PropertyCollection properties;

		public DirectoryEntry(string path)
		{
			string rest = path.Substring(path.IndexOf("://") + 3);
			int slash = rest.IndexOf('/');
			server = slash < 0 ? rest : rest.Substring(0, slash);
			keyPath = "/LM" + (slash < 0 ? "" : "/" + rest.Substring(slash + 1).Trim('/'));
		}

		internal DirectoryEntry(string server, string keyPath)
		{
			this.server = server;
			this.keyPath = keyPath;
		}

		/// <summary>
		/// Whether the key at that path is there; other failures, such as another server, throw.
		/// </summary>
		public static bool Exists(string path)
		{
			DirectoryEntry entry = new DirectoryEntry(path);
			return Metabase.Use(false, root =>
			{
				try
				{
					entry.Bind(root);
					return true;
				}
				catch (COMException e) when (e.ErrorCode == unchecked((int)0x80070003))
				{
					return false;
				}
			});
		}

		/// <summary>
		/// Nothing to release: the metabase file is opened and closed on each use.
		/// </summary>
		public void Dispose()
		{
		}

		internal XElement Bind(XElement root)
		{
			return Metabase.Bind(root, server, keyPath);
		}

		public string Name
		{
			get { return Metabase.Use(false, root => Metabase.NameOf(Bind(root))); }
		}

		public string SchemaClassName
		{
			get { return Metabase.Use(false, root => Metabase.ClassOf(Bind(root))); }
		}

		public DirectoryEntries Children
		{
			get { return new DirectoryEntries(this); }
		}

		public PropertyCollection Properties
		{
			get
			{
				if (properties == null)
					properties = new PropertyCollection(this);
				return properties;
			}
		}

		/// <summary>
		/// Stores the properties this entry changed.
		/// </summary>
		public void CommitChanges()
		{
			Metabase.Change(root =>
			{
				XElement key = Bind(root);
				if (properties != null)
					foreach (PropertyValueCollection changed in properties.Changed())
						Metabase.Set(key, changed.PropertyName, changed.values);
			});
			if (properties != null)
				properties.Committed();
		}

		/// <summary>
		/// The ADSI methods of IIS's metabase objects that IISOperate calls.
		/// </summary>
		public object Invoke(string methodName, params object[] args)
		{
			string method = methodName.ToLowerInvariant();
			switch (method)
			{
				case "get":
					return Get((string)args[0]);
				case "put":
					Properties[(string)args[0]].Value = args[1];
					return null;
				case "start":
				case "stop":
					Metabase.Change(root =>
					{
						XElement key = Bind(root);
						string state = Metabase.StateProperty(key);
						if (state == null)
							throw new COMException(methodName + " is not a method of " + Metabase.ClassOf(key), unchecked((int)0x80020006));
						if (method == "stop" || Metabase.ServiceRunning(key))
							Metabase.Set(key, state, new object[] { method == "start" ? 2 : 4 });
					});
					return null;
				case "recycle":
					// A started pool stays started.
					Metabase.Use(false, root =>
					{
						XElement key = Bind(root);
						if (Metabase.ClassOf(key) != "IIsApplicationPool")
							throw new COMException("Recycle is not a method of " + Metabase.ClassOf(key), unchecked((int)0x80020006));
						return key;
					});
					return null;
				case "delete":
					Metabase.Change(root => DirectoryEntries.Find(Bind(root), (string)args[1], (string)args[0]).Remove());
					return null;
				case "appcreate":
				case "appcreate3":
					// AppCreate3(mode, poolId, create) also puts the directory in that pool, made when
					// create is true and it is missing.
					Metabase.Change(root =>
					{
						XElement key = Bind(root);
						Metabase.Set(key, "AppRoot", new object[] { Metabase.PathOf(key) });
						if (method == "appcreate3")
						{
							string poolId = (string)args[1];
							Metabase.Set(key, "AppPoolId", new object[] { poolId });
							XElement pools = Metabase.Bind(root, server, "/LM/W3SVC/AppPools");
							if (Convert.ToBoolean(args[2]) && Metabase.Child(pools, poolId) == null)
								Metabase.Add(pools, poolId, "IIsApplicationPool");
						}
					});
					Properties.Forget("AppRoot");
					Properties.Forget("AppPoolId");
					return null;
			}
			throw new COMException("Unknown name: " + methodName, unchecked((int)0x80020006));
		}

		/// <summary>
		/// A property's value: one value, or object[] for several. A site's or pool's state is 4
		/// while its service is not running.
		/// </summary>
		private object Get(string name)
		{
			PropertyValueCollection pending = properties == null ? null : properties.Pending(name);
			if (pending != null)
				return pending.Value;
			return Metabase.Use(false, root =>
			{
				XElement key = Bind(root);
				if (Metabase.Same(name, Metabase.StateProperty(key)) && !Metabase.ServiceRunning(key))
					return (object)4;
				List<object> values = Metabase.Get(key, name);
				if (values.Count == 0)
					throw new COMException("The property " + name + " was not found in the metabase.", unchecked((int)0x8000500D));
				return new PropertyValueCollection(name, values).Value;
			});
		}
	}

	/// <summary>
	/// The child keys of an entry.
	/// </summary>
	public class DirectoryEntries : IEnumerable
	{
		private readonly DirectoryEntry parent;

		internal DirectoryEntries(DirectoryEntry parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Creates the child key at once; a name already there is refused.
		/// </summary>
		public DirectoryEntry Add(string name, string schemaClassName)
		{
			Metabase.Change(root => Metabase.Add(parent.Bind(root), name, schemaClassName));
			return new DirectoryEntry(parent.server, parent.keyPath + "/" + name);
		}

		/// <summary>
		/// The child of that name and class; throws when there is none.
		/// </summary>
		public DirectoryEntry Find(string name, string schemaClassName)
		{
			Metabase.Use(false, root => Find(parent.Bind(root), name, schemaClassName));
			return new DirectoryEntry(parent.server, parent.keyPath + "/" + name);
		}

		internal static XElement Find(XElement key, string name, string schemaClassName)
		{
			XElement child = Metabase.Child(key, name);
			if (child == null || !Metabase.Same(Metabase.ClassOf(child), schemaClassName))
				throw new COMException("The system cannot find the path specified: " + name, unchecked((int)0x80070003));
			return child;
		}

		public IEnumerator GetEnumerator()
		{
			return Metabase.Use(false, root => parent.Bind(root).Elements("Key")
				.Select(k => new DirectoryEntry(parent.server, parent.keyPath + "/" + Metabase.NameOf(k))).ToList())
				.GetEnumerator();
		}
	}
}
