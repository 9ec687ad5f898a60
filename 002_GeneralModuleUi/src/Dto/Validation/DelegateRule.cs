/*
 * Validation rule whose test is a caller-supplied predicate. Apply returns that predicate's result
 * for the object, and a null predicate throws at construction.
 */
using System;

namespace GeneralModuleUi.Dto.Validation {
    public sealed class DelegateRule<T> : Rule<T> {
        private readonly Func<T, bool> _rule;

        public DelegateRule(string propertyName, Func<T, string> error, Func<T, bool> rule) : base(propertyName, error) {
            _rule = rule ?? throw new ArgumentNullException(nameof(_rule));
        }

        public override bool Apply(T obj) {
            return _rule.Invoke(obj);
        }
    }
}
