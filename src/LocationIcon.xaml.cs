using Windows.UI.Xaml.Controls;

namespace BingMapsGeolocationTemplate
{
    /// <summary>
    /// LocationIcon control
    /// </summary>
    public sealed partial class LocationIcon : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LocationIcon()
        {
            // Loads the XAML markup that defines this control's visual content.
            this.InitializeComponent();
        }
    }
}
