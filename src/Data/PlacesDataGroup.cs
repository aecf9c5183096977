using System.Collections.ObjectModel;

namespace BingMapsGeolocationTemplate.Data
{
    /// <summary>
    /// A group of places, shown in the "Locais" list; its Items fill the list of its places.
    /// </summary>
    public class PlacesDataGroup
    {
        // Kept as given; nothing in the app shows the images.
        private string _imagePath;
        private string _groupImagePath;

        private ObservableCollection<PlacesDataItem> _items = new ObservableCollection<PlacesDataItem>();
        public ObservableCollection<PlacesDataItem> Items
        {
            get
            {
                return this._items;
            }
        }

        public string UniqueId { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Description { get; set; }

        public void SetImage(string path)
        {
            this._imagePath = path;
        }

        public void SetGroupImage(string path)
        {
            this._groupImagePath = path;
        }
    }
}
