/*
 * Collects validation rules for T and evaluates them. AddCustom wraps a predicate in a
 * DelegateRule, and the AddRange overloads build range checks with localized messages. Apply
 * yields the message of each failing rule for one property name, or for all rules when the name is
 * null or empty. Adding and applying share one lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GeneralModuleUi.Resources;

namespace GeneralModuleUi.Dto.Validation {
    public sealed class RuleCollection<T> : Collection<Rule<T>> {
        private readonly object _lock = new object();

        public void AddCustom(string propertyName, Func<T, string> error, Func<T, bool> rule) {
            lock (_lock) {
                Add(new DelegateRule<T>(propertyName, error, rule));
            }
        }

        /// <summary>
        /// Here a true flag includes the bound and shows it as '&lt;' or '&gt;', while false
        /// excludes it and shows '(' or ')'. Example: with from 0, to 10 and both flags true, 0 and
        /// 10 pass and 10.5 fails; with isRightStrict false, 10 fails. NaN always fails, and bounds
        /// are compared as float.
        /// </summary>
        public void AddRange(string propertyName, string propertyNameLocalized, Func<T, double> getFrom, Func<T, double> getTo, Func<T, float> getProperty, bool isLeftStrict = true, bool isRightStrict = true) {
            AddCustom(propertyName,
                instance => $"{propertyNameLocalized} {Localization.ValidationRule_Range_Body} {(isLeftStrict ? "<" : "(")} {getFrom(instance)}; {getTo(instance)} {(isRightStrict ? ">" : ")")}",
                x => (!float.IsNaN(getProperty(x)) &&
                          (isLeftStrict && getProperty(x) >= (float)getFrom(x) || !isLeftStrict && getProperty(x) > (float)getFrom(x))
                          && (isRightStrict && getProperty(x) <= (float)getTo(x) || !isRightStrict && getProperty(x) < (float)getTo(x))
                    )
            );
        }

        public void AddRange(string propertyName, string propertyNameLocalized, double from, double to, Func<T, float> getProperty, bool isLeftStrict = true, bool isRightStrict = true) {
            AddRange(propertyName, propertyNameLocalized, x => from, x => to, getProperty, isLeftStrict, isRightStrict);
        }

        /// <summary>
        /// The lock is taken on the first MoveNext and held until enumeration finishes or the
        /// enumerator is disposed, so AddCustom on another thread waits meanwhile.
        /// </summary>
        public IEnumerable<string> Apply(T obj, string propertyName) {
            lock (_lock) {
                foreach (var rule in this) {
                    if (string.IsNullOrEmpty(propertyName) || rule.PropertyName == propertyName) {
                        if (!rule.Apply(obj)) {
                            yield return rule.Error(obj);
                        }
                    }
                }
            }
        }
    }
}
