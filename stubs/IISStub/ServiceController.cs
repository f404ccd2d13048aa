// IIS stand-in: the members of System.ServiceProcess that ControlIIS calls, on the services IISADMIN,
// W3SVC and MSFTPSVC kept in the stand-in's metabase file.
using System.Linq;
using System.Xml.Linq;
using IISStub;

namespace System.ServiceProcess
{
	public enum ServiceControllerStatus
	{
		Stopped = 1,
		StartPending = 2,
		Running = 4,
		PausePending = 6,
		Paused = 7
	}

	/// <summary>
	/// One service of the metabase file; an unknown name throws InvalidOperationException on use.
	/// </summary>
	public class ServiceController
	{
		private readonly string name;

		public ServiceController(string name)
		{
			this.name = name;
		}

		public ServiceControllerStatus Status
		{
			get { return Metabase.Use(false, root => (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), (string)Metabase.Service(root, name).Attribute("State"))); }
		}

		public void Start()
		{
			Metabase.Change(root => Metabase.SetState(Metabase.Service(root, name), "Running"));
		}

		public void Continue()
		{
			Start();
		}

		/// <summary>
		/// Stops the service and the services that depend on it.
		/// </summary>
		public void Stop()
		{
			Metabase.Change(root => Stop(root, Metabase.Service(root, name)));
		}

		static void Stop(XElement root, XElement service)
		{
			Metabase.SetState(service, "Stopped");
			foreach (XElement dependent in root.Elements("Service").Where(s => Metabase.Same((string)s.Attribute("DependsOn"), (string)service.Attribute("Name"))).ToList())
				Stop(root, dependent);
		}
	}
}
