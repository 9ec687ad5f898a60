/*
 * Turns a left click on the visible live image, GenICam or standard, into source pixel coordinates
 * for mirror movement.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FaceDetectionSetup.Mvvm.ViewModels;
using Unity;

namespace FaceDetectionSetup.Mvvm.Views
{
    public partial class FaceDetectionWidgetView : UserControl
    {
        public FaceDetectionWidgetView()
        {
            InitializeComponent();
        }
        
        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Image selectedView = ((FaceDetectionWidgetViewModel)DataContext).IsGenICam ? LiveViewImageGenICam : LiveViewImage;
            Point clickPosition = e.GetPosition(selectedView);
            double sourceHeight = selectedView.Source.Height;
            double sourceWidth = selectedView.Source.Width;
            // The click is scaled from displayed to source size, floored, clamped to 0..width or
            // height, then rounded down to a multiple of 4. For example, with ActualWidth 400,
            // source width 1280 and a click at X 100.7: 322.24, then 322, then 320.
            int pixelX = (int)Math.Floor(clickPosition.X / selectedView.ActualWidth * sourceWidth);
            int pixelY = (int)Math.Floor(clickPosition.Y / selectedView.ActualHeight * sourceHeight);

            pixelX = (int)(Math.Min(Math.Max(pixelX, 0), sourceWidth)) / 4 * 4;
            pixelY = (int)(Math.Min(Math.Max(pixelY, 0), sourceHeight)) / 4 * 4;
            
            ((FaceDetectionWidgetViewModel)DataContext).MoveMirrorToClickedPosition(pixelX, pixelY);
        }
    }
}
