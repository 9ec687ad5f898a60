/*
 * Validates a selection by presence alone: any non-null value passes, and null fails with the
 * no-device-to-recover message.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using BelnoVia.Dto;

namespace BelnoVia.Mvvm.ViewModel
{
    public class SelectionValidationRule : ValidationRule
    {
        public override ValidationResult Validate(Object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                return new ValidationResult(true, null);
            }
            return new ValidationResult(false, Resources.Localization.Localization.NoDeviceToRecover);
        }
    }
}
