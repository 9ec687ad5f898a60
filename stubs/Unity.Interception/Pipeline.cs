// Stand-in for Unity.Interception (not served by any registry): the members the project calls,
// written from its callers. This file holds the description of an intercepted call and its result.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Unity.Interception.PolicyInjection.Pipeline
{
    /// <summary>A read/write view over some of the arguments of a call.</summary>
    public interface IParameterCollection : IEnumerable
    {
        int Count { get; }
        object this[int index] { get; set; }
        object this[string parameterName] { get; set; }
        string ParameterName(int index);
        ParameterInfo GetParameterInfo(int index);
        ParameterInfo GetParameterInfo(string parameterName);
        bool ContainsParameter(string parameterName);
    }

    /// <summary>One call made through an interception proxy.</summary>
    public interface IMethodInvocation
    {
        /// <summary>The intercepted object.</summary>
        object Target { get; }

        /// <summary>The called method (as declared on the proxied type).</summary>
        MethodBase MethodBase { get; }

        /// <summary>All arguments, in declaration order.</summary>
        IParameterCollection Arguments { get; }

        /// <summary>The arguments that carry a value in (everything except <c>out</c> parameters).</summary>
        IParameterCollection Inputs { get; }

        /// <summary>Free storage shared by the behaviours for this call.</summary>
        IDictionary<string, object> InvocationContext { get; }

        /// <summary>
        /// A successful result. <paramref name="outputs"/>, when given, are the final values of all
        /// the method's arguments (only needed for <c>ref</c>/<c>out</c> parameters).
        /// </summary>
        IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs);

        /// <summary>A result that makes the caller see <paramref name="ex"/> thrown.</summary>
        IMethodReturn CreateExceptionMethodReturn(Exception ex);
    }

    /// <summary>The result of an intercepted call.</summary>
    public interface IMethodReturn
    {
        /// <summary>The value returned to the caller.</summary>
        object ReturnValue { get; set; }

        /// <summary>When set, this exception is thrown to the caller instead of returning.</summary>
        Exception Exception { get; set; }

        /// <summary>The <c>ref</c>/<c>out</c> arguments after the call.</summary>
        IParameterCollection Outputs { get; }

        /// <summary>Same storage as <see cref="IMethodInvocation.InvocationContext"/>.</summary>
        IDictionary<string, object> InvocationContext { get; }
    }

    /// <summary>A view over the arguments array of a call, limited to the parameters a filter keeps.</summary>
    public class ParameterCollection : IParameterCollection
    {
        private readonly object[] _values;
        private readonly ParameterInfo[] _parameters;
        private readonly int[] _positions;

        public ParameterCollection(object[] values, ParameterInfo[] parameters, Func<ParameterInfo, bool> keep)
        {
            _values = values ?? throw new ArgumentNullException(nameof(values));
            _parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            _positions = Enumerable.Range(0, parameters.Length).Where(i => keep(parameters[i])).ToArray();
        }

        public int Count => _positions.Length;

        public object this[int index]
        {
            get => _values[_positions[index]];
            set => _values[_positions[index]] = value;
        }

        public object this[string parameterName]
        {
            get => _values[_positions[IndexOf(parameterName)]];
            set => _values[_positions[IndexOf(parameterName)]] = value;
        }

        public string ParameterName(int index) => GetParameterInfo(index).Name;

        public ParameterInfo GetParameterInfo(int index) => _parameters[_positions[index]];

        public ParameterInfo GetParameterInfo(string parameterName) => GetParameterInfo(IndexOf(parameterName));

        public bool ContainsParameter(string parameterName) => FindIndex(parameterName) >= 0;

        public IEnumerator GetEnumerator()
        {
            foreach (var position in _positions)
            {
                yield return _values[position];
            }
        }

        private int FindIndex(string parameterName)
        {
            for (var i = 0; i < _positions.Length; i++)
            {
                if (_parameters[_positions[i]].Name == parameterName) return i;
            }
            return -1;
        }

        private int IndexOf(string parameterName)
        {
            var index = FindIndex(parameterName);
            if (index < 0) throw new ArgumentException("No parameter named '" + parameterName + "'.", nameof(parameterName));
            return index;
        }
    }

    /// <summary>The call description handed to the behaviours by the interception proxies.</summary>
    public class MethodInvocation : IMethodInvocation
    {
        private readonly object[] _arguments;
        private readonly ParameterInfo[] _parameters;

        public MethodInvocation(object target, MethodBase method, object[] arguments)
        {
            Target = target;
            MethodBase = method ?? throw new ArgumentNullException(nameof(method));
            _parameters = method.GetParameters();
            _arguments = arguments ?? new object[_parameters.Length];
            Arguments = new ParameterCollection(_arguments, _parameters, p => true);
            Inputs = new ParameterCollection(_arguments, _parameters, p => !p.IsOut);
            InvocationContext = new Dictionary<string, object>();
        }

        public object Target { get; }
        public MethodBase MethodBase { get; }
        public IParameterCollection Arguments { get; }
        public IParameterCollection Inputs { get; }
        public IDictionary<string, object> InvocationContext { get; }

        /// <summary>The live arguments array (changes made through <see cref="Arguments"/> show here).</summary>
        public object[] ArgumentValues => _arguments;

        public IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs)
        {
            if (outputs != null && outputs.Length == _arguments.Length && !ReferenceEquals(outputs, _arguments))
            {
                Array.Copy(outputs, _arguments, _arguments.Length);
            }
            return new MethodReturn(returnValue, null, Outputs(), InvocationContext);
        }

        public IMethodReturn CreateExceptionMethodReturn(Exception ex)
        {
            return new MethodReturn(null, ex, Outputs(), InvocationContext);
        }

        private IParameterCollection Outputs() => new ParameterCollection(_arguments, _parameters, p => p.ParameterType.IsByRef);
    }

    /// <summary>The result of an intercepted call.</summary>
    public class MethodReturn : IMethodReturn
    {
        public MethodReturn(object returnValue, Exception exception, IParameterCollection outputs, IDictionary<string, object> invocationContext)
        {
            ReturnValue = returnValue;
            Exception = exception;
            Outputs = outputs;
            InvocationContext = invocationContext ?? new Dictionary<string, object>();
        }

        public object ReturnValue { get; set; }
        public Exception Exception { get; set; }
        public IParameterCollection Outputs { get; }
        public IDictionary<string, object> InvocationContext { get; }
    }
}
