using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Dial.PhotometrySuite.Import.Public;
using Microsoft.Win32;

namespace Dial.PhotometryExport.Gui
{
    /// <summary>
    /// Asks which photometry file types to write, into which folder, turned by how many degrees.
    /// </summary>
    public partial class PhotometryExportDialog : Window
    {
        /// <summary>
        /// preselectAllFileTypes: both file types start checked; else Eulumdat alone.
        /// </summary>
        public PhotometryExportDialog(bool preselectAllFileTypes)
        {
            InitializeComponent();
            EulumdatCheckBox.IsChecked = true;
            IesCheckBox.IsChecked = preselectAllFileTypes;
        }

        public List<PhotometryFileType> GetExportFileTypes
        {
            get
            {
                var fileTypes = new List<PhotometryFileType>();
                if (EulumdatCheckBox.IsChecked == true)
                {
                    fileTypes.Add(PhotometryFileType.Eulumdat);
                }
                if (IesCheckBox.IsChecked == true)
                {
                    fileTypes.Add(PhotometryFileType.Ies);
                }
                return fileTypes;
            }
        }

        public string GetExportPath => PathTextBox.Text;

        public double GetRotationAngle => double.Parse((string)((ComboBoxItem)RotationComboBox.SelectedItem).Content, CultureInfo.InvariantCulture);

        private void OnBrowse(object sender, RoutedEventArgs e)
        {
            var folderDialog = new OpenFolderDialog { InitialDirectory = PathTextBox.Text };
            if (folderDialog.ShowDialog(this) == true)
            {
                PathTextBox.Text = folderDialog.FolderName;
            }
        }

        /// <summary>
        /// Closes with true once a file type is checked and the folder exists.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            if (GetExportFileTypes.Count > 0 && Directory.Exists(GetExportPath))
            {
                DialogResult = true;
            }
        }
    }
}
