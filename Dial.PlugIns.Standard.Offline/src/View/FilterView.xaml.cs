/*
 * Code-behind for a filter panel that shows one of two reset buttons, depending on whether the
 * scroll viewer currently shows a vertical scroll bar.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Dial.PlugIns.Standard.Offline.View
{
    /// <summary>
    /// Interaction logic for FilterView.xaml
    /// </summary>
    public partial class FilterView : UserControl
    {
        public FilterView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs after every layout pass, so the choice follows content size changes. With the
        /// scroll bar visible, the dynamic button is hidden but keeps its layout space, and the
        /// fixed one is shown; otherwise the fixed one is collapsed and takes no space.
        /// </summary>
        private void ScrollViewer_LayoutUpdated(object sender, EventArgs e)
        {
            if (ScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                DynamicResetButton.Visibility = Visibility.Hidden;
                FixedResetButton.Visibility = Visibility.Visible;
            }
            else
            {
                DynamicResetButton.Visibility = Visibility.Visible;
                FixedResetButton.Visibility = Visibility.Collapsed;
            }
        }
    }
}
