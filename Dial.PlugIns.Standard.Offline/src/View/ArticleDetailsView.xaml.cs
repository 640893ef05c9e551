using System.Windows.Controls;

namespace Dial.PlugIns.Standard.Offline.View
{
    /// <summary>
    /// Interaction logic for ArticleDetailsView.xaml
    /// </summary>
    public partial class ArticleDetailsView : UserControl
    {
        /// <summary>
        /// The view has no code of its own; its behaviour comes from its DataContext.
        /// </summary>
        public ArticleDetailsView()
        {
            InitializeComponent();
        }
    }
}
