using BingMapsGeolocationTemplate.Data;
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace BingMapsGeolocationTemplate
{
    /// <summary>
    /// Starts the app: reads the places, then shows MainPage.
    /// </summary>
    sealed partial class App : Application
    {
        public App()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The places are read before MainPage is built, since its constructor drops a pin for
        /// each of them and OnNavigatedTo lists their groups.
        /// </summary>
        protected override async void OnLaunched(LaunchActivatedEventArgs args)
        {
            Frame rootFrame = Window.Current.Content as Frame;

            // Read once: each load adds to the data source.
            if (rootFrame == null)
            {
                await PlacesDataSource.LoadLocalDataAsync();
                rootFrame = new Frame();
                Window.Current.Content = rootFrame;
            }

            if (rootFrame.Content == null) rootFrame.Navigate(typeof(MainPage));
            Window.Current.Activate();
        }
    }
}
