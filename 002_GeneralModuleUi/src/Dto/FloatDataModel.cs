/*
 * Holds a float with its text form, formatted once in the constructor with the current culture,
 * and marks the value as set. Assigning Value later does not update Representation, which ToString
 * returns.
 */
using System.Globalization;

namespace GeneralModuleUi.Dto {
    public class FloatDataModel {
        public FloatDataModel(float value) {
            Value = value;
            Representation = value.ToString(CultureInfo.CurrentCulture);
            IsSet = true;
        }

        public float Value { get; set; }

        public string Representation { get; set; }

        public bool IsSet { get; set; }

        public override string ToString() {
            return Representation;
        }
    }
}
