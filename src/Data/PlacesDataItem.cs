namespace BingMapsGeolocationTemplate.Data
{
    /// <summary>
    /// A place, read from Data\Places.txt, with its position on the map and its group.
    /// </summary>
    public class PlacesDataItem
    {
        // Kept as given; nothing in the app shows the images.
        private string _imagePath;
        private string _tileImagePath;

        public string UniqueId { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string Descricao { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public PlacesDataGroup Group { get; set; }

        public void SetImage(string path)
        {
            this._imagePath = path;
        }

        public void SetTileImage(string path)
        {
            this._tileImagePath = path;
        }
    }
}
