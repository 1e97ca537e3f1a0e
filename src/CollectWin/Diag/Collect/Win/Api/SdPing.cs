/*
 * Pings an address up to three times, each with a one-second timeout, a fixed 32-byte payload and
 * fragmentation disabled, and stops at the first success. The outcome is queued for the database
 * as a NetPingStatCache record and returned as true only on success.
 */
using Diag.Database;
using Diag.Database.Models.Network;
using Diag.Lib;
using Diag.Script;
using System;
using System.Net.NetworkInformation;
using System.Text;

namespace Diag.Collect.Win.Api
{
	public class SdPing
	{
		public static bool PingIpAddress(UserData userData, Message message, string address)
		{
			bool flag = false;
			using (Ping current = new Ping())
			{
				PingOptions options = new PingOptions
				{
					DontFragment = true
				};
				byte[] array = Encoding.ASCII.GetBytes("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
				int timeout = 1000;
				NetPingStatCache netPingStatCache = new NetPingStatCache();
				netPingStatCache.Name = address;
				PingReply pingReply = null;
				for (int i = 0; i < 3; i++)
				{
					message.CheckCancellation();
					try
					{
                        pingReply = current.Send(address, timeout, array, options);
					}
					catch (Exception ex)
					{
						// A throwing attempt is logged and the loop continues. pingReply keeps the
						// last reply received, so it stays null only if no attempt returned one.
						LogFile.Current.Write(ex, "Loop index: " + i, false);
					}
					if (pingReply != null && pingReply.Status == IPStatus.Success)
					{
						break;
					}
				}
				if (pingReply == null)
				{
					netPingStatCache.Status = "Failure";
				}
				else
				{
					if (pingReply.Address != null)
					{
						netPingStatCache.Address = pingReply.Address.ToString();
					}
					// On success only the trip time is set and Status is left untouched; any other
					// reply status is recorded as "Failure".
					if (pingReply.Status == IPStatus.Success)
					{
						netPingStatCache.TripTime = pingReply.RoundtripTime;
						flag = true;
					}
					else
					{
						netPingStatCache.Status = "Failure";
					}
				}
				userData.DbConfig.Enqueue(netPingStatCache);
				return flag;
			}
		}
	}
}
