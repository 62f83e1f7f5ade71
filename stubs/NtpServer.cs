// Stand-in for a network time server: answers NTP requests on a loopback UDP port with this
// machine's clock, so that DateChecker can ask it as it would ask a real one.
using System;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Ntp
{
	public static class NtpServer
	{
		/// <summary>Starts answering in the background and returns the port.</summary>
		public static int Start()
		{
			var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
			new Thread(() =>
			{
				while (true)
				{
					IPEndPoint from = null;
					byte[] request = udp.Receive(ref from);
					var reply = new byte[48];
					reply[0] = 0x1C; // no leap warning, version 3, mode 4 (server)
					reply[1] = 1;    // stratum 1
					if (request.Length >= 48) Array.Copy(request, 40, reply, 24, 8); // originate = client's transmit
					Write(reply, 32, DateTime.UtcNow);
					Write(reply, 40, DateTime.UtcNow);
					udp.Send(reply, reply.Length, from);
				}
			}) { IsBackground = true }.Start();
			return ((IPEndPoint)udp.Client.LocalEndPoint).Port;
		}

		/// <summary>An NTP timestamp: seconds since 1900 and their fraction in 1/2^32, big-endian.</summary>
		static void Write(byte[] packet, int at, DateTime time)
		{
			double seconds = (time - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
			BinaryPrimitives.WriteUInt32BigEndian(packet.AsSpan(at), (uint)seconds);
			BinaryPrimitives.WriteUInt32BigEndian(packet.AsSpan(at + 4), (uint)((seconds - Math.Floor(seconds)) * 4294967296.0));
		}
	}
}
