/*
 * Turns text typed into six custom-register boxes into register numbers for the logger view model.
 * Each box's lost-focus handler passes its text and a fixed logger index from 0 to 5. The text
 * loses any "0x" prefix, is cut to four hex digits, is parsed as a ushort and is sent to
 * SetCustomRegister. Text that cannot be used is dropped without any message.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using ICC_4c_Pwm.Mvvm.ViewModels;

namespace ICC_4c_Pwm.Mvvm.Views
{
    public partial class BoardLoggerView : UserControl
    {
        public BoardLoggerView()
        {
            InitializeComponent();
        }

        #region Registers' events implementation

        /// <summary>
        /// The empty catch also swallows a DataContext that is not a BoardLoggerViewModel and any
        /// exception thrown inside SetCustomRegister, so the register simply stays unchanged.
        /// </summary>
        private void SetCustomRegisterToCorrespondingShortValue(string input, int loggerNumber)
        {
            try
            {
                var vm = (BoardLoggerViewModel) DataContext;
                // NumberStyles.HexNumber rejects a "0x" prefix, which is why the text is
                // normalised first: "0x12AB" becomes "12AB", which parses to 4779.
                var customRegisterValue = ushort.Parse(GetTwoBytesStringRepresentation(input), NumberStyles.HexNumber);
                vm.SetCustomRegister(loggerNumber, customRegisterValue);
            }
            catch
            {
                // ignored if it is not an acceptable number programmatically.
            }
        }

        /// <summary>
        /// for string values like 0x12AB => 12AB
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private static string GetTwoBytesStringRepresentation(string input)
        {
            // Text of one character has no prefix to strip and goes straight through.
            if (input.Length > 1)
            {
                if (input[1].Equals('x') || input[1].Equals('X'))
                {
                    // Splits on the 'x' or 'X' found and keeps the piece after it, so "0x12AB"
                    // gives ["0", "12AB"]. Input "0x" leaves an empty string, which the parse
                    // rejects.
                    input = input.Split(input[1])[1];
                }
            }

            // FOR CASES OF 0x12AB123 => returns 12AB WHILE THE CALLER RETURN ISN'T ACCEPTABLE :)
            if (input.Length > 3)
            {
                // Four hex digits is the most a ushort holds, so the parse cannot overflow because
                // of length.
                input = input.Substring(0, 4);
            }

            return input;
        }

        #endregion

        /// <summary>
        /// The six handlers differ only in the logger index they pass.
        /// </summary>
        private void CustomSelectedRegister0_OnLostFocus(object sender, RoutedEventArgs e)
        {
            SetCustomRegisterToCorrespondingShortValue(((TextBox) sender).Text, 0);
        }

        private void CustomSelectedRegister1_OnLostFocus(object sender, RoutedEventArgs e)
        {
            SetCustomRegisterToCorrespondingShortValue(((TextBox) sender).Text, 1);
        }

        private void CustomSelectedRegister2_OnLostFocus(object sender, RoutedEventArgs e)
        {
            SetCustomRegisterToCorrespondingShortValue(((TextBox) sender).Text, 2);
        }

        private void CustomSelectedRegister3_OnLostFocus(object sender, RoutedEventArgs e)
        {
            SetCustomRegisterToCorrespondingShortValue(((TextBox) sender).Text, 3);
        }

        private void CustomSelectedRegister4_OnLostFocus(object sender, RoutedEventArgs e)
        {
            SetCustomRegisterToCorrespondingShortValue(((TextBox) sender).Text, 4);
        }

        private void CustomSelectedRegister5_OnLostFocus(object sender, RoutedEventArgs e)
        {
            SetCustomRegisterToCorrespondingShortValue(((TextBox) sender).Text, 5);
        }
    }
}
