/*
 * Hardware-free Kummenberg transporter: every command reports success, and the board firmware id
 * is fixed at 13816100, which the controller's table maps to "MR-E-2". Each serial number request
 * returns a new random value.
 */
using OptoProductModuleApi.Device;
using System;

namespace EvmeVo.Device.Kummenberg
{
	public class DummyInitializationKummenbergTransporter : IInitializationKummenbergTransporter
	{
		private static readonly Random _randomGenerator = new Random();

		#region Kummenberg send message

		public bool ChangeModeToPro()
		{
			return true;
		}

		public bool ChangeModeToSimple()
		{
			return true;
		}

		public int GetBoardFirmwareId()
		{
			return 13816100;
		}

		#endregion

		public bool Connect(IDevicePort port)
		{
			return true;
		}

		public void Disconnect()
		{
		}

		public bool IsConnected()
		{
			return true;
		}

		public bool Reconnect()
		{
			return true;
		}
		
		public string GetElectronicSerialNumber()
		{
			return GetSerialNumber();
		}

		protected string GetSerialNumber()
		{
			// Four letters from 'A' to 'Y' followed by a number from 1000 to 9998, e.g.
			// "KQBD4821".
			return GetRandomPrefix() + _randomGenerator.Next(1000, 9999);
		}

		protected static string GetRandomPrefix()
		{
			var prefix = "";
			for (var i = 0; i < 4; i++)
			{
				var r = _randomGenerator.Next(0, 25);
				var c = (char)(r + 65);
				prefix += c.ToString();
			}

			return prefix;
		}
	}
}
