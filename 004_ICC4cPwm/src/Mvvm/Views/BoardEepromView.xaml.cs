/*
 * Pushes edits from text boxes, check boxes and combo boxes into the EepromParameter each control
 * carries as its DataContext. Text is converted by SetValue, and the text colour reports the
 * result: red when it throws FormatException, black otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICC_4c_Pwm.Mvvm.Models;

namespace ICC_4c_Pwm.Mvvm.Views
{
    public partial class BoardEepromView : UserControl
    {
        public BoardEepromView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every keystroke, so a value that is still half typed turns red and then black
        /// again once it parses; any exception other than FormatException is not caught here.
        /// </summary>
        private void TextBoxBase_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ((EepromParameter) ((TextBox) sender).DataContext).SetValue(((TextBox) sender).Text);
                ((TextBox) sender).Foreground = new SolidColorBrush(Colors.Black);
            }
            catch (FormatException)
            {
                ((TextBox) sender).Foreground = new SolidColorBrush(Colors.Red);
            }
        }

        private void ToggleButton_OnChecked(object sender, RoutedEventArgs e)
        {
            var p = (EepromParameter) ((CheckBox) sender).DataContext;
            // An indeterminate check box (IsChecked null) is stored as false.
            p.Value = ((CheckBox) sender).IsChecked ?? false;
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((EepromParameter) ((ComboBox) sender).DataContext).Value = ((ComboBox) sender).SelectedItem;
        }
    }
}
