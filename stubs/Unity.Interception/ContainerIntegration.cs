// Stand-in for Unity.Interception (not served by any registry): the members the project calls,
// written from its callers. This file hooks interception into the Unity container: the
// registration members store policies on the registration, and a build strategy added by the
// Interception extension swaps the built object for a proxy.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Builder;
using Unity.Extension;
using Unity.Injection;
using Unity.Interception.InterceptionBehaviors;
using Unity.Interception.Interceptors.InstanceInterceptors;
using Unity.Policy;
using Unity.Registration;
using Unity.Resolution;
using Unity.Strategies;

namespace Unity.Interception.ContainerIntegration
{
    /// <summary>
    /// Container extension that makes registrations carrying <see cref="Interceptor{TInterceptor}"/>
    /// resolve to intercepting proxies. Add it before resolving such registrations.
    /// </summary>
    public class Interception : UnityContainerExtension
    {
        protected override void Initialize()
        {
            // Adding the extension twice to one container must not wrap objects twice.
            if (Context.Strategies is IEnumerable<BuilderStrategy> existing && existing.OfType<InterceptionStrategy>().Any())
            {
                return;
            }
            // Lifetime stage, after Unity's own lifetime strategy: our PostBuildUp then runs
            // before the lifetime manager stores the object, so the proxy is what gets cached.
            Context.Strategies.Add(new InterceptionStrategy(), UnityBuildStage.Lifetime);
        }
    }

    /// <summary>Registration member: which interceptor builds the proxy for this registration.</summary>
    public class Interceptor<TInterceptor> : InjectionMember
        where TInterceptor : IInstanceInterceptor
    {
        public override void AddPolicies<TContext, TPolicySet>(Type registeredType, Type mappedToType, string name, ref TPolicySet policies)
        {
            var interceptor = (IInstanceInterceptor)Activator.CreateInstance(typeof(TInterceptor));
            var interceptedType = registeredType ?? mappedToType;
            if (!interceptor.CanIntercept(interceptedType))
            {
                throw new InvalidOperationException(typeof(TInterceptor).Name + " cannot intercept " + interceptedType + ".");
            }
            policies.Set(typeof(InterceptorPolicy), new InterceptorPolicy(interceptor, interceptedType));
        }

        public override string ToString() => "Interceptor<" + typeof(TInterceptor).Name + ">";
    }

    /// <summary>Registration member: one behaviour (resolved from the container) to run on each call.</summary>
    public class InterceptionBehavior<TBehavior> : InjectionMember
        where TBehavior : IInterceptionBehavior
    {
        public override void AddPolicies<TContext, TPolicySet>(Type registeredType, Type mappedToType, string name, ref TPolicySet policies)
        {
            var behaviors = policies.Get(typeof(InterceptionBehaviorsPolicy)) as InterceptionBehaviorsPolicy;
            if (behaviors == null)
            {
                behaviors = new InterceptionBehaviorsPolicy();
                policies.Set(typeof(InterceptionBehaviorsPolicy), behaviors);
            }
            behaviors.BehaviorTypes.Add(typeof(TBehavior));
        }

        public override string ToString() => "InterceptionBehavior<" + typeof(TBehavior).Name + ">";
    }

    /// <summary>Policy stored on a registration by <see cref="Interceptor{TInterceptor}"/>.</summary>
    public class InterceptorPolicy
    {
        public InterceptorPolicy(IInstanceInterceptor interceptor, Type interceptedType)
        {
            Interceptor = interceptor;
            InterceptedType = interceptedType;
        }

        public IInstanceInterceptor Interceptor { get; }

        /// <summary>The registered (from) type the proxy stands for.</summary>
        public Type InterceptedType { get; }
    }

    /// <summary>Policy stored on a registration by <see cref="InterceptionBehavior{TBehavior}"/>: behaviour types, in order.</summary>
    public class InterceptionBehaviorsPolicy
    {
        public List<Type> BehaviorTypes { get; } = new List<Type>();
    }

    /// <summary>
    /// Build strategy: after an object is built for a registration that carries an
    /// <see cref="InterceptorPolicy"/>, replaces it with the interceptor's proxy.
    /// </summary>
    public class InterceptionStrategy : BuilderStrategy
    {
        public override void PostBuildUp(ref BuilderContext context)
        {
            var registration = context.Registration;
            if (registration == null || context.Existing == null) return;
            if (!(registration.Get(typeof(InterceptorPolicy)) is InterceptorPolicy interceptorPolicy)) return;
            if (InterceptingRealProxy.IsInterceptingProxy(context.Existing)) return;

            var behaviors = new List<IInterceptionBehavior>();
            if (registration.Get(typeof(InterceptionBehaviorsPolicy)) is InterceptionBehaviorsPolicy behaviorsPolicy)
            {
                foreach (var behaviorType in behaviorsPolicy.BehaviorTypes)
                {
                    // Resolved from the container so the behaviour gets its dependencies injected.
                    behaviors.Add((IInterceptionBehavior)context.Container.Resolve(behaviorType, null, new ResolverOverride[0]));
                }
            }

            var additionalInterfaces = behaviors
                .Where(b => b.WillExecute)
                .SelectMany(b => b.GetRequiredInterfaces() ?? Type.EmptyTypes)
                .Distinct()
                .ToArray();

            context.Existing = interceptorPolicy.Interceptor.CreateProxy(
                interceptorPolicy.InterceptedType, context.Existing, behaviors, additionalInterfaces);
        }
    }
}
