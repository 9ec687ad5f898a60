/*
 * Base view model that keeps validation errors for each property and reports them through
 * INotifyDataErrorInfo. Each set through the generic SetProperty override raises PropertyChanged
 * via Prism's BindableBase, then reapplies every rule in Rules on a thread-pool task. A float
 * overload parses user text in the current culture and can truncate it. It keeps a text
 * Representation on the FloatDataModel so partial input such as a trailing separator or a lone
 * minus sign survives. Errors live in a dictionary guarded by _errorLock, and ErrorsChanged is
 * raised whenever a property's errors are set or cleared.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Dto.Validation;
using Prism.Mvvm;

namespace GeneralModuleUi.Mvvm.Module.ViewModel
{
    public abstract class
        AbstractNotifyDataErrorInfoViewModel<TViewModel> : BindableBase, INotifyDataErrorInfo
        where TViewModel : AbstractNotifyDataErrorInfoViewModel<TViewModel>
    {
        /// <summary>
        /// Returns false and leaves storage untouched when the text is non-empty, is not a lone
        /// negative sign and does not parse, e.g. "1,2x" in a comma culture. Empty text or a lone
        /// "-" becomes NaN with an empty Representation.
        /// </summary>
        protected bool SetProperty(ref FloatDataModel storage, string value, int roundDecimals = -1)
        {
            var negativeSign = CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
            // Text with more than seven fractional digits is replaced by its value rounded to
            // seven digits before parsing.
            value = IsValueValid(value);

            var parseDouble = float.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture,
                out var decimalValue);
            var newValue = parseDouble ? decimalValue : float.NaN;
            if (newValue.Equals(float.NaN) &&
                !string.IsNullOrEmpty(value) &&
                !value.Equals(negativeSign))
            {
                return false;
            }

            if (roundDecimals != -1 && !newValue.Equals(float.NaN))
            {
                // Truncates toward zero through decimal, e.g. 2.759 with roundDecimals 2 gives
                // 2.75.
                newValue = (float) RoundDown((decimal) newValue, roundDecimals);
            }

            // Starts from the parsed value's text; HandleSpecialCharacters then restores
            // characters the float round-trip drops.
            storage.Representation = float.IsNaN(newValue)
                ? string.Empty
                : newValue.ToString(CultureInfo.CurrentCulture);
            HandleSpecialCharacters(
                storage,
                value,
                newValue,
                negativeSign,
                roundDecimals
            );
            var storageValue = storage.Value;
            // Stored first, as the rules read it; then through the generic override so
            // PropertyChanged fires and the rules run again.
            storage.Value = newValue;
            // storageValue is a local copy, so this only compares the new value with the previous
            // Value and raises PropertyChanged with a null name when they differ; the rules run
            // either way.
            return SetProperty(ref storageValue, newValue, null);
        }

        /// <summary>
        ///     RoundDown(1.235, 2) returns 1.23.<br></br>
        ///     https://stackoverflow.com/a/28935151
        /// </summary>
        private decimal RoundDown(decimal i, double decimalPlaces)
        {
            var power = Convert.ToDecimal(Math.Pow(10, decimalPlaces));
            // Negative values use Ceiling so both signs truncate toward zero, e.g. -1.235 with 2
            // places gives -1.23.
            if (i < 0)
                return Math.Ceiling(i * power) / power;
            return Math.Floor(i * power) / power;
        }

        /// <summary>
        /// Example: "1." parses to 1, so Representation "1" gets the separator appended and becomes
        /// "1.", which lets the user keep typing.
        /// </summary>
        private void HandleSpecialCharacters(FloatDataModel storage, string value, float newValue, string negativeSign,
            int roundDecimals)
        {
            var decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (value.Contains(decimalSeparator) && !float.IsNaN(newValue))
            {
                if (value.EndsWith(decimalSeparator))
                {
                    storage.Representation += decimalSeparator;
                }

                // A zero value keeps the typed text, so "0.0" or "-0." are not collapsed to "0".
                if (Math.Abs(newValue) <= 0)
                {
                    storage.Representation = value;
                }

                // Trailing zeros are kept, but cut to roundDecimals digits, e.g. "1.500" with
                // roundDecimals 2 becomes "1.50".
                if (value.EndsWith("0"))
                {
                    var split = value.Split(decimalSeparator[0]);

                    if (roundDecimals != -1 && split[1].Length > roundDecimals)
                    {
                        storage.Representation = split[0] + decimalSeparator + split[1].Substring(0, roundDecimals);
                    }
                    else
                    {
                        storage.Representation = value;
                    }
                }
            }


            // Puts back a leading minus lost in parsing, e.g. a lone "-" whose Representation is
            // empty.
            if (value.StartsWith(negativeSign) && !storage.Representation.Contains(negativeSign))
            {
                storage.Representation = storage.Representation.Insert(0, negativeSign);
            }
        }

        private string IsValueValid(string value)
        {
            // Splits on the first character of the decimal separator only.
            var strings = value.Split(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
            if (strings.Length > 1)
            {
                if (strings[1].Length > 7)
                {
                    float.TryParse(value, out var floatValue);
                    return !float.IsNaN(floatValue)
                        ? Math.Round(floatValue, 7).ToString(CultureInfo.CurrentCulture)
                        : value;
                }
            }

            return value;
        }

        protected override bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            var set = base.SetProperty(ref storage, value, propertyName);
            Task.Run(() => ApplyRules());
            return set;
        }

        /// <summary>
        /// Returns the stored error list for the property, or an empty sequence when it has none.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            lock (_errorLock)
            {
                if (_errors.ContainsKey(propertyName)) return _errors[propertyName];
                return Enumerable.Empty<object>();
            }
        }

        /// <summary>
        /// Applies rules once per entry in Rules, so a property named by several entries is
        /// evaluated that many times.
        /// </summary>
        private void ApplyRules()
        {
            for (var index = 0; index < Rules.Count; index++)
            {
                ApplyRules(Rules[index].PropertyName);
            }
        }

        protected bool IsValid(params string[] propertyNames)
        {
            // All stops at the first invalid name, so later names are not revalidated in that
            // call.
            return propertyNames.All(ApplyRules);
        }


        private bool ApplyRules(string propertyName)
        {
            // Rules run outside the lock; only the dictionary update and the ErrorsChanged raise
            // happen under it.
            var errors = Rules.Apply((TViewModel) this, propertyName).ToList();
            lock (_errorLock)
            {
                if (errors.Count > 0)
                    PropagateError(propertyName, errors);
                else if (_errors.ContainsKey(propertyName))
                    ClearError(propertyName);
            }

            return errors.Count == 0;
        }

        private void ClearError(string propertyName)
        {
            _errors.Remove(propertyName);
            OnErrorsChanged(propertyName);
        }

        /// <summary>
        /// An existing list is cleared and refilled in place rather than replaced.
        /// </summary>
        private void PropagateError(string propertyName, IList<string> errors)
        {
            if (_errors.ContainsKey(propertyName))
            {
                _errors[propertyName].Clear();
            }
            else
            {
                _errors.Add(propertyName, new List<string>());
            }
            _errors[propertyName].AddRange(errors);
            OnErrorsChanged(propertyName);
        }

        private void OnErrorsChanged([CallerMemberName] string propertyName = null)
        {
            // Runs only in debug builds and accepts a null or empty name for entity-level errors.
            Debug.Assert(string.IsNullOrEmpty(propertyName) ||
                         GetType().GetRuntimeProperty(propertyName) != null,
                "Check that the property name exists for this instance.");
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        private readonly IDictionary<string, List<string>> _errors =
            new Dictionary<string, List<string>>();

        protected readonly RuleCollection<TViewModel> Rules = new RuleCollection<TViewModel>();
        /// <summary>
        /// Shared by GetErrors, HasErrors and rule application, since rules run on background
        /// tasks.
        /// </summary>
        private object _errorLock = new object();

        public bool HasErrors
        {
            get
            {
                lock (_errorLock)
                {
                    return _errors.Count > 0;
                }
            }
        }
    }
}
