/*
 * Shows log entries in the DataGridLogView grid, filled once in the constructor from a fixed
 * in-memory list of three entries.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BelnoVia.Dto;

namespace BelnoVia.Mvvm.Views
{
    /// <summary>
    /// Interaction logic for LogView.xaml
    /// </summary>
    public partial class LogView : UserControl
    {
        public LogView()
        {
            InitializeComponent();
            // The grid exists only after InitializeComponent, so this assignment has to come after
            // it; each instance gets its own new list.
            DataGridLogView.ItemsSource = LoadCollectionData();
        }

        private void ButtonsDebugChip_OnClick(object sender, RoutedEventArgs e)
        {

        }

        private void ButtonsCriticalChip_OnClick(object sender, RoutedEventArgs e)
        {

        }

        private void ButtonsErrorChip_OnClick(object sender, RoutedEventArgs e)
        {

        }

        private void ButtonsTodayChip_OnClick(object sender, RoutedEventArgs e)
        {

        }

        private void ButtonsCriticalChip_OnDeleteClick(object sender, RoutedEventArgs e)
        {

        }

        private static IEnumerable<LogViewItemDto> LoadCollectionData()
        {
            // The grid receives a plain List, which it can index but which raises no change
            // notifications, so entries added later would not show. The three entries share one
            // timestamp and source and differ in level and message.
            return new List<LogViewItemDto>
            {
                new LogViewItemDto(
                    new DateTime(2018, 12, 30, 23, 59, 59), "Debug", "MainClass",
                    "Aplication is started"),
                new LogViewItemDto(
                    new DateTime(2018, 12, 30, 23, 59, 59), "Information", "MainClass",
                    "Aplication is initialized"),
                new LogViewItemDto(
                    new DateTime(2018, 12, 30, 23, 59, 59), "Error", "MainClass",
                    "Aplication is closed")
            };
        }
    }
}
