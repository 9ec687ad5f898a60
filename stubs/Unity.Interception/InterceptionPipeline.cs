// Stand-in for Unity.Interception (not served by any registry): the members the project calls,
// written from its callers. This file holds the chain that runs the behaviours around a call.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Interception.InterceptionBehaviors;
using Unity.Interception.PolicyInjection.Pipeline;

namespace Unity.Interception
{
    /// <summary>
    /// Runs a fixed list of behaviours, in order, around a final step (normally the call on the
    /// real object). Each behaviour reaches the next step through <c>getNext()(input, getNext)</c>.
    /// </summary>
    public class InterceptionPipeline
    {
        private readonly IInterceptionBehavior[] _behaviors;

        public InterceptionPipeline(IEnumerable<IInterceptionBehavior> behaviors)
        {
            _behaviors = (behaviors ?? Enumerable.Empty<IInterceptionBehavior>())
                .Where(b => b != null && b.WillExecute)
                .ToArray();
        }

        /// <summary>The behaviours that take part, in call order.</summary>
        public IReadOnlyList<IInterceptionBehavior> Behaviors => _behaviors;

        /// <summary>Runs the behaviours for one call, ending with <paramref name="target"/>.</summary>
        public IMethodReturn Invoke(IMethodInvocation input, InvokeInterceptionBehaviorDelegate target)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            var next = 0;
            GetNextInterceptionBehaviorDelegate getNext = null;
            getNext = () =>
            {
                if (next < _behaviors.Length)
                {
                    return _behaviors[next++].Invoke;
                }
                return target;
            };
            return getNext()(input, getNext);
        }
    }
}
