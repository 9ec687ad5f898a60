/*
 * Unity interception behavior that passes each intercepted call on through the rest of the
 * pipeline and logs any exception carried in the result, together with the intercepted method. It
 * requires no extra interfaces and always executes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using Unity.Interception.InterceptionBehaviors;
using Unity.Interception.PolicyInjection.Pipeline;

namespace GeneralModuleUi.Device {
    public class InterceptionBehavior : IInterceptionBehavior {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public IEnumerable<Type> GetRequiredInterfaces() {
            return Type.EmptyTypes;
        }

        public bool WillExecute => true;

        public IMethodReturn Invoke(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext) {
            var msg = getNext().Invoke(input, getNext);

            if (msg.Exception == null) {
                return msg;
            }

            Logger.Error(input.MethodBase, msg.Exception);

            // The failing result goes back unchanged, so the exception stays in the returned
            // result instead of being swallowed here.
            return msg;
        }
    }
}
