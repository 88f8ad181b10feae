using System.ComponentModel;
using System.Windows.Data;

namespace SystemRequirementsTester
{
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();

            var viewModel = new MainWindowViewModel();
            DataContext = viewModel;

            // The texts bound through the resources provider are read again in the new language.
            ((INotifyPropertyChanged)viewModel.CultureSelector.DataContext).PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "SelectedCulture")
                {
                    ((ObjectDataProvider)FindResource("Resources")).Refresh();
                }
            };
        }
    }
}
