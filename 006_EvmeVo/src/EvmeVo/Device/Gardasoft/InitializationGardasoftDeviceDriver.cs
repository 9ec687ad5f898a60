/*
 * Exposes the Gardasoft driver base through IInitializationGardasoftDeviceDriver. Both explicit
 * interface members forward to the base send methods, and exceptions passed to LogException go to
 * a log4net error log named after this class.
 */
using GeneralModuleCore.Device.Gardasoft;
using log4net;
using OptoProductModuleApi.Device;
using System;
using System.Reflection;

namespace EvmeVo.Device.Gardasoft
{
	public class InitializationGardasoftDeviceDriver : AbstractGardasoftGeneralDriver, IInitializationGardasoftDeviceDriver
	{
		/// <summary>
		/// Built in the type initializer, so DeclaringType is this class.
		/// </summary>
		protected static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		protected override void LogException(Exception exception)
		{
			Logger.Error(exception);
		}

#pragma warning disable 114
		string IGardasoftGeneralDeviceDriver.SendCommandWithResponseLocked(string command)
#pragma warning restore 114
		{
			return base.SendCommandWithResponseLocked(command);
		}

#pragma warning disable 114
		void IGardasoftGeneralDeviceDriver.SendCommandWithNoResponseLocked(string command)
#pragma warning restore 114
		{
			base.SendCommandWithNoResponseLocked(command);
		}
	}
}
