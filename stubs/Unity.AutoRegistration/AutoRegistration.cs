// Stand-in for Unity.AutoRegistration (not served by any registry): the members the project
// calls, written from its callers. It scans the classes of the loaded assemblies and registers
// those that a rule includes into the Unity container.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Lifetime;
using Unity.RegistrationByConvention;

namespace Unity.AutoRegistration
{
    public interface IAutoRegistration
    {
        IAutoRegistration Exclude(Predicate<Type> filter);
        IAutoRegistration Include(Predicate<Type> filter, IFluentRegistration registration);
        IUnityContainer ApplyAutoRegistration();
    }

    public static class UnityContainerAutoRegistrationExtensions
    {
        public static IAutoRegistration ConfigureAutoRegistration(this IUnityContainer container)
        {
            return new AutoRegistration(container);
        }
    }

    internal class AutoRegistration : IAutoRegistration
    {
        private readonly IUnityContainer _container;
        private readonly List<Predicate<Type>> _excludes = new List<Predicate<Type>>();
        private readonly List<(Predicate<Type> Filter, IFluentRegistration Registration)> _includes =
            new List<(Predicate<Type>, IFluentRegistration)>();

        public AutoRegistration(IUnityContainer container)
        {
            _container = container;
        }

        public IAutoRegistration Exclude(Predicate<Type> filter)
        {
            _excludes.Add(filter);
            return this;
        }

        public IAutoRegistration Include(Predicate<Type> filter, IFluentRegistration registration)
        {
            _includes.Add((filter, registration));
            return this;
        }

        public IUnityContainer ApplyAutoRegistration()
        {
            foreach (var type in AllClasses.FromLoadedAssemblies().Where(type => !type.IsAbstract))
            {
                if (_excludes.Any(exclude => exclude(type)))
                    continue;
                foreach (var include in _includes.Where(include => include.Filter(type)))
                {
                    include.Registration.Register(_container, type);
                }
            }
            return _container;
        }
    }

    public static class If
    {
        public static bool Implements<T>(this Type type)
        {
            return typeof(T).IsAssignableFrom(type);
        }

        public static bool Is<T>(this Type type)
        {
            // Any type assignable to T passes in this stub, unlike Unity.AutoRegistration, whose
            // Is<T> matches only T itself.
            return typeof(T).IsAssignableFrom(type);
        }

        /// <summary>The type implements the interface named "I" + its own name.</summary>
        public static bool ImplementsITypeName(this Type type)
        {
            return type.GetInterfaces().Any(i => i.Name == "I" + type.Name);
        }

        public static bool ImplementsSingleInterface(this Type type)
        {
            return type.GetInterfaces().Length == 1;
        }
    }

    public static class Then
    {
        public static IFluentRegistration Register()
        {
            return new FluentRegistration();
        }
    }

    public interface IFluentRegistration
    {
        /// <summary>Under every interface of the type; the default.</summary>
        IFluentRegistration AsAllInterfacesOfType();
        IFluentRegistration AsFirstInterfaceOfType();
        IFluentRegistration UsingSingletonMode();
        IFluentRegistration UsingPerCallMode();
        /// <summary>Named by the type's name, so several types can stand under one interface.</summary>
        IFluentRegistration WithTypeName();
        void Register(IUnityContainer container, Type type);
    }

    internal class FluentRegistration : IFluentRegistration
    {
        private Func<Type, IEnumerable<Type>> _interfaces = type => type.GetInterfaces();
        private Func<ITypeLifetimeManager> _lifetime = () => new TransientLifetimeManager();
        private Func<Type, string> _name = type => null;

        public IFluentRegistration AsAllInterfacesOfType()
        {
            _interfaces = type => type.GetInterfaces();
            return this;
        }

        public IFluentRegistration AsFirstInterfaceOfType()
        {
            _interfaces = type => type.GetInterfaces().Take(1);
            return this;
        }

        public IFluentRegistration UsingSingletonMode()
        {
            _lifetime = () => new ContainerControlledLifetimeManager();
            return this;
        }

        public IFluentRegistration UsingPerCallMode()
        {
            _lifetime = () => new TransientLifetimeManager();
            return this;
        }

        public IFluentRegistration WithTypeName()
        {
            _name = type => type.Name;
            return this;
        }

        public void Register(IUnityContainer container, Type type)
        {
            foreach (var fromType in _interfaces(type))
            {
                container.RegisterType(fromType, type, _name(type), _lifetime());
            }
        }
    }
}
