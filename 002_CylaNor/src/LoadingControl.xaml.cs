using System.Windows.Controls;

namespace CylaNor
{
    /// <summary>
    /// Shown while a page waits for the API.
    /// </summary>
    public partial class LoadingControl : UserControl
    {
        public LoadingControl()
        {
            InitializeComponent();
        }
    }
}
