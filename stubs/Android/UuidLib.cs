// Stands in for the Java library com/example/uuidsample/UUIDLib: readUUID() gives this device's id, hashed (SHA-256, lower-case hex).
//
//   ELLICIA_DEVICE_ID  the device's id that readUUID hashes. Default: this machine's id (/etc/machine-id)
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Java.Interop
{
	internal static class UuidLibStandIn
	{
		static string DeviceId()
		{
			string value = System.Environment.GetEnvironmentVariable("ELLICIA_DEVICE_ID");
			return string.IsNullOrEmpty(value) ? File.ReadAllText("/etc/machine-id").Trim() : value;
		}

		public static void Define()
		{
			JavaClass.Define("com/example/uuidsample/UUIDLib")
				.Static("readUUID.()Ljava/lang/String;", a => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(DeviceId()))).ToLowerInvariant());
		}
	}
}
