/*
 * Keeps the selected article visible: whenever the list's selection changes, however it was
 * changed, the list scrolls the selected item into view.
 */
using System.Windows.Controls;

namespace Dial.PlugIns.Standard.Offline.View
{
    /// <summary>
    /// Interaction logic for ArticleListView.xaml
    /// </summary>
    public partial class ArticleListView : UserControl
    {
        public ArticleListView()
        {
            InitializeComponent();
        }

        private void ArticleList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ArticleList.ScrollIntoView(ArticleList.SelectedItem);
        }
    }
}
