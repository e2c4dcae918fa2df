// Stand-in for the Unity engine's SystemInfo: facts about the device, read from the machine;
// the unique id is made once and kept in Application.persistentDataPath.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	/// Facts about the device.
	public sealed class SystemInfo
	{
		private const string kIdFile = "deviceUniqueIdentifier.txt";
		private static readonly object s_lock = new object();
		private static string s_idPath;
		private static string s_id;

		/// A stable id for this device: made on first use and stored under persistentDataPath.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, kIdFile);
				lock (s_lock)
				{
					if (s_id == null || s_idPath != path)
					{
						string id = File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
						if (id.Length == 0)
						{
							id = Guid.NewGuid().ToString("N");
							Directory.CreateDirectory(Path.GetDirectoryName(path));
							File.WriteAllText(path, id);
						}
						s_id = id;
						s_idPath = path;
					}
					return s_id;
				}
			}
		}

		/// The machine's model name where the system tells it.
		public static string deviceModel
		{
			get
			{
				const string dmi = "/sys/devices/virtual/dmi/id/product_name";
				string model = File.Exists(dmi) ? File.ReadAllText(dmi).Trim() : string.Empty;
				return model.Length > 0 ? model : "PC";
			}
		}

		/// The machine's name.
		public static string deviceName
		{
			get { return Environment.MachineName; }
		}

		/// The operating system's name and version.
		public static string operatingSystem
		{
			get { return RuntimeInformation.OSDescription; }
		}

		/// The game is a phone game, so the device counts as handheld.
		public static DeviceType deviceType
		{
			get { return DeviceType.Handheld; }
		}
	}
}
