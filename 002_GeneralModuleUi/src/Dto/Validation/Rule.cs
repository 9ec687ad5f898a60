/*
 * Base of validation rules. Each names the property it checks and holds a function that builds the
 * error text from the validated object; a null for either throws.
 */
using System;

namespace GeneralModuleUi.Dto.Validation {
    public abstract class Rule<T> {
        protected Rule(string propertyName, Func<T, string> error) {
            PropertyName = propertyName ?? throw new ArgumentNullException(nameof(PropertyName));
            Error = error ?? throw new ArgumentNullException(nameof(Error));
        }

        public abstract bool Apply(T obj);

        public string PropertyName { get; }

        public Func<T, string> Error { get; }
    }
}
