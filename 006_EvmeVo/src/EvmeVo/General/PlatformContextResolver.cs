using System.Collections.Generic;
using EvmeVo.Dtos;
using EvmeVo.Services;
using OptoProductModuleApi.Dtos;
using Unity;

namespace EvmeVo.General
{
	/// <summary>
	/// Resolves from the root container, and by electronic type from the container of the module
	/// whose id is that type. A board that runs another board's firmware is served by the module
	/// of its own type; a type no module serves is resolved from the root.
	/// </summary>
	public class PlatformContextResolver : ContextResolver, IPlatformContextResolver
	{
		public T Resolve<T>(ElectronicType electronicType)
		{
			return ContextOf(electronicType).Resolve<T>();
		}

		public T Resolve<T>(ElectronicType electronicType, string id)
		{
			return ContextOf(electronicType).Resolve<T>(id);
		}

		public IList<T> ResolveAll<T>(ElectronicType deviceId)
		{
			return new List<T>(ContextOf(deviceId).ResolveAll<T>());
		}

		private IUnityContainer ContextOf(ElectronicType electronicType)
		{
			return Container.IsRegistered<ModuleContextDto>(electronicType.Type)
				? Container.Resolve<ModuleContextDto>(electronicType.Type).Context
				: Container;
		}
	}
}
