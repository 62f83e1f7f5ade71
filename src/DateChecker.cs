using System;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Asks a time server for the date, so the daily seed follows the network date and not the phone's clock.
/// The server is named by the NTP_SERVER setting, as host or host:port.
/// </summary>
public class DateChecker {

	public static DateTime GetNetworkTime(){
		string[] server = (Environment.GetEnvironmentVariable ("NTP_SERVER") ?? "pool.ntp.org").Split (':');
		int port = server.Length > 1 ? int.Parse (server [1]) : 123;

		// 48 bytes; the first sets no leap warning, version 3 and mode 3 (client)
		byte[] ntpData = new byte[48];
		ntpData [0] = 0x1B;

		using (UdpClient client = new UdpClient ()) {
			client.Client.ReceiveTimeout = 3000;
			client.Connect (server [0], port);
			client.Send (ntpData, ntpData.Length);
			IPEndPoint from = null;
			ntpData = client.Receive (ref from);
		}

		// The transmit timestamp at byte 40: seconds since 1900, then their fraction, big-endian
		ulong seconds = (ulong)ntpData [40] << 24 | (ulong)ntpData [41] << 16 | (ulong)ntpData [42] << 8 | ntpData [43];
		ulong fraction = (ulong)ntpData [44] << 24 | (ulong)ntpData [45] << 16 | (ulong)ntpData [46] << 8 | ntpData [47];
		double milliseconds = seconds * 1000.0 + fraction * 1000.0 / 0x100000000L;
		return new DateTime (1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds (milliseconds);
	}
}
