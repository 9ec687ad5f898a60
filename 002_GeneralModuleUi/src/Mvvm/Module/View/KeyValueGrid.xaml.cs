/*
 * User control that shows a key label and a bound value label. Each change of the Key dependency
 * property writes the new text into KeyLbl. Value only stores a binding path, which on Loaded
 * binds ValueLbl to the current DataContext. The value is formatted with ValueFormat, which
 * defaults to three decimals.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Binding = System.Windows.Data.Binding;

namespace GeneralModuleUi.Mvvm.Module.View {
    public partial class KeyValueGrid {
        /// <summary>
        /// Registered under the name "Key", which is the name XAML and bindings use, even though
        /// the field is called SetKeyProperty.
        /// </summary>
        public static readonly DependencyProperty SetKeyProperty = DependencyProperty
            .Register("Key", typeof(string), typeof(KeyValueGrid), new PropertyMetadata("", OnKeyChanged));

        private string _value;
        private string _valueFormat = "0.000";

        public KeyValueGrid() {
            InitializeComponent();
            Loaded += Control_Loaded;
        }

        /// <summary>
        /// The binding is made once, with DataContext as its explicit Source. Changing Value,
        /// ValueFormat or the DataContext after Loaded therefore does not rebind.
        /// </summary>
        private void Control_Loaded(object sender, RoutedEventArgs e) {
            var itemItemBinding = new Binding(_value) { Source = DataContext };

            ValueLbl.SetBinding(ContentProperty, itemItemBinding);
            ValueLbl.ContentStringFormat = ValueFormat;
        }

        public string Key {
            get => (string)GetValue(SetKeyProperty);
            set => SetValue(SetKeyProperty, value);
        }

        private static void OnKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var control = d as KeyValueGrid;

            control?.OnKeyChanged(e);
        }

        private void OnKeyChanged(DependencyPropertyChangedEventArgs e) {
            KeyLbl.Content = e.NewValue.ToString();
        }

        public string Value {
            set => _value = value;
        }

        public string ValueFormat {
            get => _valueFormat;
            set => _valueFormat = value;
        }
    }
}
