using System.Windows.Controls;

namespace Dial.PlugIns.Standard.Offline.View
{
    /// <summary>
    /// Interaction logic for ArticleSearchView.xaml
    /// </summary>
    public partial class ArticleSearchView : UserControl
    {
        /// <summary>
        /// The view has no code of its own; its behaviour comes from its DataContext.
        /// </summary>
        public ArticleSearchView()
        {
            InitializeComponent();
        }
    }
}
