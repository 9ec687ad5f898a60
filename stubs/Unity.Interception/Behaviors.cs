// Stand-in for Unity.Interception (not served by any registry): the members the project calls,
// written from its callers. This file holds the behaviour contract and its delegates.
using System;
using System.Collections.Generic;
using Unity.Interception.PolicyInjection.Pipeline;

namespace Unity.Interception.InterceptionBehaviors
{
    /// <summary>Returns the next step of the pipeline (the next behaviour, or finally the target call).</summary>
    public delegate InvokeInterceptionBehaviorDelegate GetNextInterceptionBehaviorDelegate();

    /// <summary>One step of the pipeline.</summary>
    public delegate IMethodReturn InvokeInterceptionBehaviorDelegate(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext);

    /// <summary>Code that runs around every call made through an interception proxy.</summary>
    public interface IInterceptionBehavior
    {
        /// <summary>
        /// Handles one call. Call <c>getNext()(input, getNext)</c> to run the rest of the pipeline.
        /// </summary>
        IMethodReturn Invoke(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext);

        /// <summary>Extra interfaces the proxy must expose for this behaviour.</summary>
        IEnumerable<Type> GetRequiredInterfaces();

        /// <summary>False to leave this behaviour out of the pipeline.</summary>
        bool WillExecute { get; }
    }
}
