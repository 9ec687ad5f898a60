/*
 * Identifies a Kummenberg board. Connect switches the injected transporter to pro mode, reads the
 * serial number and board firmware id, returns to simple mode, and builds ElectronicsType from a
 * fixed id table. Disconnect clears ElectronicsType, and CleanUpDevice restores simple mode.
 */
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using System.Collections.Generic;
using Unity;

namespace EvmeVo.Device.Kummenberg
{
	public class InitializationKummenbergController : IInitializationKummenbergDeviceController
	{
		/// <summary>
		/// Maps board firmware ids to type names. Two of the ids share "ICC-4C".
		/// </summary>
		private static readonly Dictionary<int, string> KummenbergElectronicTypeList =
			new Dictionary<int, string>
			{
				{ 13816100, "MR-E-2"},
				{ 14352500, "ICC-4C"},
				{ 14594400, "ICC-4C"},
				{ 14099700, "XPR-Driver"},
			};

		[Dependency]
		public IInitializationKummenbergTransporter InitializationKummenbergTransporter { private get; set; }

		public ElectronicProperties ElectronicsType { get; private set; }
		
		public bool Connect(IDevicePort port)
		{
			if (!InitializationKummenbergTransporter.Connect(port))
				return false;
			InitializationKummenbergTransporter.ChangeModeToPro();

			var sn = InitializationKummenbergTransporter.GetElectronicSerialNumber();
			// With no serial number, simple mode is restored and the transporter is closed before
			// Connect fails.
			if (sn == null)
			{
				CleanUpDevice();
				InitializationKummenbergTransporter.Disconnect();
				return false;
			}

			var boardFirmwareId = InitializationKummenbergTransporter.GetBoardFirmwareId();
			InitializationKummenbergTransporter.ChangeModeToSimple();

			if (KummenbergElectronicTypeList.ContainsKey(boardFirmwareId))
			{
				// && binds tighter than ||, so id 14594400 always gets the "ECC-1C" variant, while
				// 14352500 gets it only when the serial starts with "CDAE". For example, 14352500
				// with "ABCD1234" gives plain "ICC-4C".
				var type = boardFirmwareId.Equals(14594400) || boardFirmwareId.Equals(14352500) && sn.StartsWith("CDAE")
					? new ElectronicType(KummenbergElectronicTypeList[boardFirmwareId], "ECC-1C")
					: new ElectronicType(KummenbergElectronicTypeList[boardFirmwareId]);

				// A serial made of eight NUL characters is stored as "NoSerialNumber".
				ElectronicsType = new ElectronicProperties(type, sn == "\0\0\0\0\0\0\0\0" ? "NoSerialNumber" : sn);
			}
			else
			{
				return false;
			}
			
			return true;
		}

		public void Disconnect(bool cleanUp)
		{
			if(cleanUp) CleanUpDevice();
			InitializationKummenbergTransporter.Disconnect();
			ElectronicsType = null;
		}

		public bool IsConnected()
		{
			return InitializationKummenbergTransporter.IsConnected();
		}

		public bool Reconnect()
		{
			return InitializationKummenbergTransporter.Reconnect();
		}

		public void CleanUpDevice()
		{
			InitializationKummenbergTransporter.ChangeModeToSimple();
         }
	}
}
