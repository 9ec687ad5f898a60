/*
 * Ties a Unity container to the electronic type it serves. Both are fixed at construction.
 */
using OptoProductModuleApi.Dtos;
using Unity;

namespace EvmeVo.Dtos
{
	public class ModuleContextDto
	{
		public UnityContainer Context { get; }
		public ElectronicType Id { get; }

		public ModuleContextDto(UnityContainer context, ElectronicType id)
		{
			Context = context;
			Id = id;
		}
	}
}
