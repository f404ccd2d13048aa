// IIS stand-in: the program behind the scripts stubs/tools/iisreset and stubs/tools/sc.exe, which
// hand on to it; it acts on the stand-in's metabase file.
using System;
using System.Linq;
using System.Xml.Linq;

namespace IISStub
{
	internal static class Program
	{
		/// <summary>
		/// "iisreset": all services running, and every site and pool that starts on its own started.
		/// "sc start NAME": starts NAME and the service it depends on.
		/// </summary>
		static int Main(string[] args)
		{
			try
			{
				if (args.Length == 1 && args[0] == "iisreset")
				{
					Metabase.Change(root =>
					{
						foreach (XElement service in root.Elements("Service"))
							Metabase.SetState(service, "Running");
						foreach (XElement key in root.Descendants("Key"))
						{
							string state = Metabase.StateProperty(key);
							string autoStart = state == "AppPoolState" ? "AppPoolAutoStart" : "ServerAutoStart";
							if (state != null && !Metabase.Get(key, autoStart).Contains(false))
								Metabase.Set(key, state, new object[] { 2 });
						}
					});
					Console.WriteLine("Internet services successfully restarted");
					return 0;
				}
				if (args.Length == 3 && args[0] == "sc" && args[1] == "start")
				{
					Metabase.Change(root =>
					{
						XElement service = Metabase.Service(root, args[2]);
						Metabase.SetState(service, "Running");
						string dependsOn = (string)service.Attribute("DependsOn");
						if (dependsOn != null)
							Metabase.SetState(Metabase.Service(root, dependsOn), "Running");
					});
					Console.WriteLine("SERVICE_NAME: " + args[2] + " START_PENDING");
					return 0;
				}
				Console.Error.WriteLine("usage: IISStub.exe iisreset | sc start NAME");
				return 1;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}
		}
	}
}
