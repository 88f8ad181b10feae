/*
 * Code-behind that only loads the view's XAML markup.
 */
namespace SystemRequirementsTester
{
    public partial class CultureSelectorView
    {
        public CultureSelectorView()
        {
            InitializeComponent();
        }
    }
}
