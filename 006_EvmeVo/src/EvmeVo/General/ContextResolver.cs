using System.Collections.Generic;
using System.Linq;
using CylaTo.Module;
using Unity;
using Unity.Resolution;

namespace EvmeVo.General
{
	/// <summary>
	/// Resolves from the container it is given after construction: a module's own container, or
	/// the root.
	/// </summary>
	public class ContextResolver : IContextResolver
	{
		protected UnityContainer Container { get; private set; }

		public void PostConstructor(UnityContainer container)
		{
			Container = container;
		}

		public T Resolve<T>(params ResolverOverride[] parameters)
		{
			return Container.Resolve<T>(parameters);
		}

		public T Resolve<T>()
		{
			return Container.Resolve<T>();
		}

		/// <summary>
		/// Only named registrations are listed, as Unity lists them.
		/// </summary>
		public IList<T> ResolveAll<T>()
		{
			return Container.ResolveAll<T>().ToList();
		}

		public T Resolve<T>(string id)
		{
			return Container.Resolve<T>(id);
		}
	}
}
