/*
 * Binds the shared ElE4 driver base to IInitializationElE4Driver. Each explicit interface member
 * forwards its arguments to the base method of the same name and returns that method's result.
 * Exceptions handed to LogException are written as errors to a log4net logger named after this
 * class.
 */
using GeneralModuleCore.Device.ElE4;
using log4net;
using OptoProductModuleApi.Device;
using System;
using System.Reflection;

namespace EvmeVo.Device.ElE4
{
	public class InitializationElE4Driver : AbstractElE4DeviceDriver, IInitializationElE4Driver
	{
		/// <summary>
		/// GetCurrentMethod runs inside the type initializer here, so its declaring type is this
		/// class.
		/// </summary>
		protected static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

		protected override void LogException(Exception exception)
		{
			Logger.Error(exception);
		}

#pragma warning disable 114
		byte[] IElE4GeneralDeviceDriver.SendCommandWithResponseLocked(byte[] message, int responseLength)
#pragma warning restore 114
		{
			return base.SendCommandWithResponseLocked(message, responseLength);
		}

#pragma warning disable 114
		byte[] IElE4GeneralDeviceDriver.SendCommandWithResponseLocked(string command, int responseLength)
#pragma warning restore 114
		{
			return base.SendCommandWithResponseLocked(command, responseLength);
		}

#pragma warning disable 114
		void IElE4GeneralDeviceDriver.SendCommandWithNoResponseLocked(string command)
#pragma warning restore 114
		{
			base.SendCommandWithNoResponseLocked(command);
		}
	}
}
