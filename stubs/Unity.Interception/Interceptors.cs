// Stand-in for Unity.Interception (not served by any registry): the members the project calls,
// written from its callers. This file holds the interceptors: they wrap an object in a
// System.Runtime.Remoting RealProxy whose calls run through the behaviours.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Unity.Interception.InterceptionBehaviors;
using Unity.Interception.Interceptors.InstanceInterceptors;
using Unity.Interception.PolicyInjection.Pipeline;

namespace Unity.Interception.Interceptors
{
    /// <summary>Something that can put behaviours around the calls made on a type.</summary>
    public interface IInterceptor
    {
        /// <summary>True when this interceptor can build a proxy for <paramref name="t"/>.</summary>
        bool CanIntercept(Type t);
    }
}

namespace Unity.Interception.Interceptors.InstanceInterceptors
{
    /// <summary>An interceptor that wraps an already built object.</summary>
    public interface IInstanceInterceptor : IInterceptor
    {
        /// <summary>
        /// Returns a proxy that can be cast to <paramref name="interceptedType"/> and to
        /// <paramref name="additionalInterfaces"/>; each call on it runs
        /// <paramref name="behaviors"/> and then the same call on <paramref name="target"/>.
        /// </summary>
        object CreateProxy(Type interceptedType, object target, IEnumerable<IInterceptionBehavior> behaviors, params Type[] additionalInterfaces);
    }

    /// <summary>The remoting proxy behind the objects returned by the instance interceptors.</summary>
    public class InterceptingRealProxy : RealProxy, IRemotingTypeInfo
    {
        private readonly Type _interceptedType;
        private readonly HashSet<Type> _interfaces;

        public InterceptingRealProxy(Type interceptedType, object target, IEnumerable<IInterceptionBehavior> behaviors, IEnumerable<Type> additionalInterfaces)
            : base(interceptedType)
        {
            _interceptedType = interceptedType;
            Target = target ?? throw new ArgumentNullException(nameof(target));
            Pipeline = new InterceptionPipeline(behaviors);
            _interfaces = new HashSet<Type>();
            foreach (var type in new[] { interceptedType }.Concat(additionalInterfaces ?? Type.EmptyTypes))
            {
                if (type == null || !type.IsInterface) continue;
                _interfaces.Add(type);
                foreach (var inherited in type.GetInterfaces()) _interfaces.Add(inherited);
            }
            TypeName = interceptedType.AssemblyQualifiedName;
        }

        /// <summary>The wrapped object.</summary>
        public object Target { get; }

        /// <summary>The behaviours run for each call.</summary>
        public InterceptionPipeline Pipeline { get; }

        public string TypeName { get; set; }

        public bool CanCastTo(Type fromType, object o)
        {
            if (fromType == null) return false;
            if (fromType.IsAssignableFrom(_interceptedType)) return true;
            if (_interfaces.Contains(fromType)) return true;
            return fromType.IsInterface && _interfaces.Any(fromType.IsAssignableFrom);
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var arguments = (object[])(call.Args ?? new object[0]).Clone();
            var input = new MethodInvocation(Target, call.MethodBase, arguments);

            var result = Pipeline.Invoke(input, InvokeTarget);

            if (result == null)
            {
                return new ReturnMessage(new InvalidOperationException("An interception behavior returned no result for " + call.MethodBase.Name + "."), call);
            }
            if (result.Exception != null)
            {
                return new ReturnMessage(result.Exception, call);
            }
            return new ReturnMessage(result.ReturnValue, arguments, arguments.Length, call.LogicalCallContext, call);
        }

        /// <summary>The last step of the pipeline: the same call on the real object.</summary>
        private IMethodReturn InvokeTarget(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext)
        {
            var values = input is MethodInvocation own
                ? own.ArgumentValues
                : Enumerable.Range(0, input.Arguments.Count).Select(i => input.Arguments[i]).ToArray();
            var method = input.MethodBase;
            if (!method.DeclaringType.IsInstanceOfType(input.Target))
            {
                return input.CreateExceptionMethodReturn(new NotImplementedException(
                    "The intercepted object does not implement " + method.DeclaringType + "." + method.Name + "; an interception behavior must handle it."));
            }
            try
            {
                var returnValue = method.Invoke(input.Target, values);
                return input.CreateMethodReturn(returnValue, values);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                return input.CreateExceptionMethodReturn(e.InnerException);
            }
        }

        /// <summary>True when <paramref name="instance"/> is a proxy made by this library.</summary>
        public static bool IsInterceptingProxy(object instance)
        {
            return instance != null
                && RemotingServices.IsTransparentProxy(instance)
                && RemotingServices.GetRealProxy(instance) is InterceptingRealProxy;
        }
    }
}

namespace Unity.Interception.Interceptors.InstanceInterceptors.InterfaceInterception
{
    /// <summary>Wraps an object in a proxy that implements only the registered interface.</summary>
    public class InterfaceInterceptor : IInstanceInterceptor
    {
        public bool CanIntercept(Type t) => t != null && t.IsInterface;

        public object CreateProxy(Type interceptedType, object target, IEnumerable<IInterceptionBehavior> behaviors, params Type[] additionalInterfaces)
        {
            if (!CanIntercept(interceptedType))
            {
                throw new ArgumentException("InterfaceInterceptor can only intercept interfaces, not " + interceptedType + ".", nameof(interceptedType));
            }
            return new InterceptingRealProxy(interceptedType, target, behaviors, additionalInterfaces).GetTransparentProxy();
        }
    }
}

namespace Unity.Interception.Interceptors.InstanceInterceptors.TransparentProxyInterception
{
    /// <summary>Wraps an object in a remoting transparent proxy (interfaces or MarshalByRefObject classes).</summary>
    public class TransparentProxyInterceptor : IInstanceInterceptor
    {
        public bool CanIntercept(Type t) => t != null && (t.IsInterface || typeof(MarshalByRefObject).IsAssignableFrom(t));

        public object CreateProxy(Type interceptedType, object target, IEnumerable<IInterceptionBehavior> behaviors, params Type[] additionalInterfaces)
        {
            if (!CanIntercept(interceptedType))
            {
                throw new ArgumentException("TransparentProxyInterceptor can only intercept interfaces and MarshalByRefObject classes, not " + interceptedType + ".", nameof(interceptedType));
            }
            return new InterceptingRealProxy(interceptedType, target, behaviors, additionalInterfaces).GetTransparentProxy();
        }
    }
}
