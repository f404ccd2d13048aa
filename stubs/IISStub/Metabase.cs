// IIS stand-in: the metabase, an XML file named by IIS_METABASE (else metabase.xml in the current
// folder), read fresh on every call and written at once, one change at a time across processes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Linq;

namespace IISStub
{
	/// <summary>
	/// The stand-in's metabase: keys under /LM with their class, properties and child keys, and the
	/// IIS services with their states.
	/// </summary>
	internal static class Metabase
	{
		static readonly string[] types = { "Int32", "Int64", "Byte", "Boolean", "String" };

		public static string FilePath
		{
			get { return Path.GetFullPath(Environment.GetEnvironmentVariable("IIS_METABASE") ?? "metabase.xml"); }
		}

		/// <summary>
		/// Runs the action on the file's contents while holding the lock file, and saves them after
		/// it when write is true.
		/// </summary>
		public static T Use<T>(bool write, Func<XElement, T> action)
		{
			string file = FilePath;
			string lockFile = file + ".lock";
			FileStream held = null;
			while (held == null)
			{
				try
				{
					held = new FileStream(lockFile, FileMode.CreateNew, FileAccess.Write, FileShare.None);
				}
				catch (IOException)
				{
					// A lock left by a process that was killed is taken over after ten seconds.
					if (File.Exists(lockFile) && DateTime.UtcNow - File.GetLastWriteTimeUtc(lockFile) > TimeSpan.FromSeconds(10))
						File.Delete(lockFile);
					Thread.Sleep(5);
				}
			}
			try
			{
				XDocument doc = XDocument.Load(file);
				T result = action(doc.Root);
				if (write)
					doc.Save(file);
				return result;
			}
			finally
			{
				held.Dispose();
				File.Delete(lockFile);
			}
		}

		public static void Change(Action<XElement> action)
		{
			Use<object>(true, root => { action(root); return null; });
		}

		/// <summary>
		/// The key at a path such as /LM/W3SVC/1/ROOT; names are case-insensitive. Throws when the
		/// server is not this machine or the key is missing.
		/// </summary>
		public static XElement Bind(XElement root, string server, string path)
		{
			if (!string.Equals(server, "localhost", StringComparison.OrdinalIgnoreCase))
				throw new COMException("The RPC server is unavailable: " + server, unchecked((int)0x800706BA));
			XElement key = root;
			foreach (string name in path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				key = Child(key, name);
				if (key == null)
					throw new COMException("The system cannot find the path specified: " + path, unchecked((int)0x80070003));
			}
			return key;
		}

		public static XElement Child(XElement key, string name)
		{
			return key.Elements("Key").FirstOrDefault(k => Same((string)k.Attribute("Name"), name));
		}

		public static bool Same(string a, string b)
		{
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}

		public static string NameOf(XElement key)
		{
			return (string)key.Attribute("Name");
		}

		public static string ClassOf(XElement key)
		{
			return (string)key.Attribute("Class");
		}

		/// <summary>
		/// The key's own path, such as /LM/W3SVC/1/ROOT, with the names as they are stored.
		/// </summary>
		public static string PathOf(XElement key)
		{
			return string.Concat(key.AncestorsAndSelf("Key").Reverse().Select(k => "/" + NameOf(k)).ToArray());
		}

		/// <summary>
		/// Adds a child key; a name already there is refused. A site or pool starts out stopped.
		/// </summary>
		public static XElement Add(XElement key, string name, string schemaClassName)
		{
			if (Child(key, name) != null)
				throw new COMException("Cannot create a file when that file already exists: " + name, unchecked((int)0x800700B7));
			XElement child = new XElement("Key", new XAttribute("Name", name), new XAttribute("Class", schemaClassName));
			key.Add(child);
			string state = StateProperty(child);
			if (state != null)
				Set(child, state, new object[] { 4 });
			return child;
		}

		/// <summary>
		/// ServerState for web and FTP sites, AppPoolState for pools, else null.
		/// </summary>
		public static string StateProperty(XElement key)
		{
			switch (ClassOf(key))
			{
				case "IIsWebServer":
				case "IIsFtpServer":
					return "ServerState";
				case "IIsApplicationPool":
					return "AppPoolState";
			}
			return null;
		}

		static XElement Holder(XElement key, string name)
		{
			foreach (XElement k in key.AncestorsAndSelf("Key"))
			{
				XElement p = k.Elements("Property").FirstOrDefault(e => Same((string)e.Attribute("Name"), name));
				if (p != null)
					return p;
			}
			return null;
		}

		/// <summary>
		/// The values of a property, inherited from the nearest key above that holds it when this key
		/// doesn't.
		/// </summary>
		public static List<object> Get(XElement key, string name)
		{
			XElement p = Holder(key, name);
			if (p == null)
				return new List<object>();
			Type type = Type.GetType("System." + (string)p.Attribute("Type"));
			return p.Elements("Value").Select(v => Convert.ChangeType(v.Value, type, CultureInfo.InvariantCulture)).ToList();
		}

		/// <summary>
		/// Stores a property on this key, in the type of the value it holds or inherits where there is one;
		/// no values removes it from the key.
		/// </summary>
		public static void Set(XElement key, string name, IList values)
		{
			XElement held = Holder(key, name);
			if (held != null && held.Parent == key)
				held.Remove();
			if (values.Count == 0)
				return;
			string type = held != null ? (string)held.Attribute("Type") : values[0].GetType().Name;
			if (Array.IndexOf(types, type) < 0)
				throw new ArgumentException("The metabase holds no values of type " + type + ": " + name);
			XElement p = new XElement("Property", new XAttribute("Name", name), new XAttribute("Type", type));
			foreach (object value in values)
			{
				object typed = Convert.ChangeType(value, Type.GetType("System." + type), CultureInfo.InvariantCulture);
				p.Add(new XElement("Value", Convert.ToString(typed, CultureInfo.InvariantCulture)));
			}
			key.AddFirst(p);
		}

		static XElement FindService(XElement root, string name)
		{
			return root.Elements("Service").FirstOrDefault(s => Same((string)s.Attribute("Name"), name));
		}

		public static XElement Service(XElement root, string name)
		{
			XElement service = FindService(root, name);
			if (service == null)
				throw new InvalidOperationException("Service " + name + " was not found on computer '.'.");
			return service;
		}

		/// <summary>
		/// Whether the service a key lies under (W3SVC or MSFTPSVC) is running.
		/// </summary>
		public static bool ServiceRunning(XElement key)
		{
			XElement top = key.AncestorsAndSelf("Key").Reverse().Skip(1).FirstOrDefault();
			XElement service = top == null ? null : FindService(key.Document.Root, NameOf(top));
			return service == null || (string)service.Attribute("State") == "Running";
		}

		public static void SetState(XElement service, string state)
		{
			service.SetAttributeValue("State", state);
		}
	}
}
