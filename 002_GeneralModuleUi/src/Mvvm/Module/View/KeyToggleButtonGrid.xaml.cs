/*
 * User control that shows a key label next to a toggle button whose checked state is bound to a
 * property path on its data context. Key is a dependency property, and each change to it is
 * written straight into the label. Value only records the path. The binding is made once, when the
 * control loads, so Value must be set before then.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace GeneralModuleUi.Mvvm.Module.View
{
    public partial class KeyToggleButtonGrid : UserControl
    {
        private string _value;
        
        public string Key
        {
            get => (string)GetValue(SetKeyProperty);
            set => SetValue(SetKeyProperty, value);
        }

        public static readonly DependencyProperty SetKeyProperty =
            DependencyProperty.Register(nameof(Key), typeof(string), typeof(KeyToggleButtonGrid),
                new PropertyMetadata("", OnKeyChanged));

        private static void OnKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is KeyToggleButtonGrid control)
            {
                control.OnKeyChanged(e);
            }
        }

        private void OnKeyChanged(DependencyPropertyChangedEventArgs e)
        {
            KeyLbl.Content = e.NewValue.ToString();
        }
        
        public string Value { set => _value = value;}

        public KeyToggleButtonGrid()
        {
            InitializeComponent();
            Loaded += Control_Loaded;
        }

        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // Source is the DataContext as it is at load time, so a later DataContext change does
            // not move this binding.
            var binding = new Binding(_value) {Source = DataContext};
            ValueLbl.SetBinding(ToggleButton.IsCheckedProperty, binding);
        }
    }
}
