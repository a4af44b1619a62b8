// Runs a test body in a load context of its own: fresh copies of the game's assemblies (so fresh static state and
// singletons, as in a new run of the program) with the persistent data folder given, or a new empty one.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace BralaVio.Tests
{
	public static class Isolated
	{
		public static string NewDataFolder()
		{
			string data = Path.Combine(Path.GetTempPath(), "bralavio-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(data);
			return data;
		}

		// Runs the static method `method` of `type` in a fresh program; returns the data folder it used.
		public static string Run(Type type, string method, string dataFolder = null)
		{
			dataFolder = dataFolder ?? NewDataFolder();
			Environment.SetEnvironmentVariable("BRALAVIO_DATA_PATH", dataFolder);
			Context context = new Context();
			try
			{
				Assembly copy = context.LoadFromAssemblyPath(type.Assembly.Location);
				copy.GetType(type.FullName).GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			finally
			{
				context.Unload();
			}
			return dataFolder;
		}

		class Context : AssemblyLoadContext
		{
			public Context() : base(true) { }

			protected override Assembly Load(AssemblyName name)
			{
				string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
				if (name.Name.StartsWith("xunit") || name.Name.StartsWith("System") || name.Name.StartsWith("Microsoft") || !File.Exists(path))
				{
					return null;
				}
				return LoadFromAssemblyPath(path);
			}
		}
	}
}
