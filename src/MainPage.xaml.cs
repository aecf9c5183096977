/*
 * Shows a Bing map with one pushpin per place from PlacesDataSource plus one fixed pin, and moves
 * a location icon to each position the device reports. The side list has two modes, tracked by
 * isGroup. Clicking a group shows that group's items. Clicking an item centres the map on it and
 * stores it in selectedItem. GoBack restores the group list. The Share charm uses selectedItem to
 * build a Bing Maps query link, so sharing works only after an item has been clicked.
 */
using BingMapsGeolocationTemplate.Data;
using BingMapsGeolocationTemplate.Common;
using Bing.Maps;
using System;
using System.Globalization;
using Windows.ApplicationModel.DataTransfer;
using Windows.Devices.Geolocation;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Core;

namespace BingMapsGeolocationTemplate
{
    /// <summary>
    /// A page that displays a grouped collection of items.
    /// </summary>
    public sealed partial class MainPage : BingMapsGeolocationTemplate.Common.LayoutAwarePage
    {
        Geolocator geolocator = null;
        LocationIcon locationIcon = null;
        DataTransferManager dataTransferManager;
        /// <summary>
        /// Set only by item clicks and read by GetShareContent; while it is null, every share
        /// request fails with a prompt.
        /// </summary>
        PlacesDataItem selectedItem = null;
        
        #region Gambiarra
        public MainPage()
        {
            isGroup = true;
            InitializeComponent();
            geolocator = new Geolocator();
            locationIcon = new LocationIcon();
            // The icon is added to the map only here; position updates later just move it with
            // MapLayer.SetPosition.
            map.Children.Add(locationIcon);

            geolocator.PositionChanged += geolocator_PositionChanged;

            #region lugarInseridoEmMemoria

            Pushpin pushpin10 = new Pushpin();
            Location location10 = new Location(-22.427809, -45.44975);
            MapLayer.SetPosition(pushpin10, location10);
            map.Children.Add(pushpin10);
            #endregion

            #region AddPushpins
            // Adds one pin per item across every group, at the item's Latitude and Longitude; pins
            // hold no link back to their items.
            foreach (PlacesDataGroup group in PlacesDataSource.GetGroups("AllGroups"))
            {
                foreach (PlacesDataItem item in group.Items)
                {
                    Pushpin pp = new Pushpin();
                    Location loc = new Location(item.Latitude, item.Longitude);
                    MapLayer.SetPosition(pp, loc);
                    map.Children.Add(pp);
                }
            }
            #endregion
        }

        /// <summary>
        /// PositionChanged arrives off the UI thread, so the map update is sent through the page
        /// dispatcher before it touches UI elements.
        /// </summary>
        async private void geolocator_PositionChanged(Geolocator sender, PositionChangedEventArgs args)
        {
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            {
                displayPosition(this, args);
            });
        }

        private void displayPosition(object sender, PositionChangedEventArgs args)
        {
            Location center = new Location(args.Position.Coordinate.Latitude, args.Position.Coordinate.Longitude);
            MapLayer.SetPosition(locationIcon, center);
            // Recentres at zoom 15 on every position report, which pulls the view back to the
            // device even after the user pans away.
            map.SetView(center, 15);
        }

        async private void ElderiaTapped(object sender, TappedRoutedEventArgs e)
        {
            MessageDialog msgbox = new MessageDialog("Bem-vindo à ELDERIA");
            await msgbox.ShowAsync();
        }
        #endregion

        /// <summary>
        /// The share handler is attached on each navigation here and detached when the page is
        /// left, so only the page on screen answers the Share charm.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            var groups = PlacesDataSource.GetGroups("AllGroups");
            this.DefaultViewModel["Groups"] = groups;

            dataTransferManager = DataTransferManager.GetForCurrentView();
            dataTransferManager.DataRequested += OnDataRequested;
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            dataTransferManager.DataRequested -= OnDataRequested;
            geolocator.PositionChanged -= geolocator_PositionChanged;
        }

        #region MyClass
        private void lista_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The cast on e.ClickedItem relies on isGroup matching the visible list: a
            // PlacesDataGroup in group mode, a PlacesDataItem in item mode.
            if (isGroup)
            {
                string uniqueId = ((PlacesDataGroup)e.ClickedItem).UniqueId;
                PlacesDataGroup selectedGroup = PlacesDataSource.GetGroup(uniqueId);

                this.DefaultViewModel["Group"] = selectedGroup;
                this.DefaultViewModel["Items"] = selectedGroup.Items;

                pageTitle.Text = selectedGroup.Title;

                listaGrupos.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                listaItems.Visibility = Windows.UI.Xaml.Visibility.Visible;
                backButton.IsEnabled = true;
                isGroup = false;
            }
            else
            {
                selectedItem = (PlacesDataItem)e.ClickedItem;
                Location loc = new Location(selectedItem.Latitude, selectedItem.Longitude);
                // Zooms to 17, closer than the 15 used for position updates; the next position
                // report recentres on the device.
                map.SetView(loc, 17);
            }
        }

        /// <summary>
        /// Switches back to group mode on the same page, with no navigation. selectedItem is kept,
        /// so sharing still uses the last clicked item.
        /// </summary>
        protected override void GoBack(object sender, RoutedEventArgs e)
        {
            var groups = PlacesDataSource.GetGroups("AllGroups");
            this.DefaultViewModel["Groups"] = groups;
            pageTitle.Text = "Locais";

            listaGrupos.Visibility = Windows.UI.Xaml.Visibility.Visible;
            listaItems.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
            backButton.IsEnabled = false;
            isGroup = true;
        }

        private void OnDataRequested(DataTransferManager sender, DataRequestedEventArgs e)
        {
            // GetShareContent already fails the request when nothing is selected. This check only
            // fails a request that was filled in but has a null or empty Title.
            if (GetShareContent(e.Request))
            {
                if (String.IsNullOrEmpty(e.Request.Data.Properties.Title))
                {
                    e.Request.FailWithDisplayText("Erro");
                }
            }
        }

        protected bool GetShareContent(DataRequest request)
        {
            bool succeeded = false;
            string uri = "http://www.bing.com/maps/default.aspx?q=";

            if (selectedItem != null)
            {
                DataPackage dataPackage = request.Data;
                dataPackage.Properties.Title = selectedItem.Title;
                // InvariantCulture keeps a dot as the decimal separator. For example, -22.5 and
                // -45.4 give "?q=-22.5,-45.4" even under a culture that writes decimal commas.
                uri = uri + selectedItem.Latitude.ToString(CultureInfo.InvariantCulture) + "," + selectedItem.Longitude.ToString(CultureInfo.InvariantCulture);
                dataPackage.Properties.Description = uri;
                dataPackage.SetText(uri);
                succeeded = true;
            }
            else
                request.FailWithDisplayText("Selecione um item da lista e tente novamente!");

            return succeeded;
        }

        private void Home_Click(object sender, RoutedEventArgs e)
        {
            // Navigates to a new MainPage instance; its constructor rebuilds the pins and
            // subscribes to position updates again.
            this.Frame.Navigate(typeof(MainPage));
        }

        /// <summary>
        /// True while the group list is shown; false while a group's items are shown.
        /// </summary>
        private bool isGroup;
        #endregion
    }
}
