using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Windows.Data.Json;
using Windows.Storage;
using System.Threading.Tasks;

// The data model defined by this file serves as a representative example of a strongly-typed
// model.  The property names chosen coincide with data bindings in the standard item templates.
//
// Applications may use this model as a starting point and build on it, or discard it entirely and
// replace it with something appropriate to their needs.

namespace BingMapsGeolocationTemplate.Data
{
    /// <summary>
    /// Data source that holds the place groups and their places.
    /// </summary>
    public sealed class PlacesDataSource
    {
        // Reference to singleton object
        private static PlacesDataSource _placesDataSource = new PlacesDataSource();

        // All categories
        private ObservableCollection<PlacesDataGroup> _allGroups = new ObservableCollection<PlacesDataGroup>();
        public ObservableCollection<PlacesDataGroup> AllGroups
        {
            get
            {
                return this._allGroups;
            }
        }

        // Function that returns all subcategories ("AllGroups")
        public static IEnumerable<PlacesDataGroup> GetGroups(string uniqueId)
        {
            // Any id other than the literal "AllGroups" throws, and the comparison is
            // case-sensitive; a null id throws NullReferenceException.
            if (!uniqueId.Equals("AllGroups")) throw new ArgumentException("Only 'AllGroups' is supported as a collection of groups");

            // The live collection is returned, so callers see groups added by later loads.
            return _placesDataSource.AllGroups;
        }

        // Function that finds subcategory by ID
        public static PlacesDataGroup GetGroup(string uniqueId)
        {
            // Simple linear search is acceptable for small data sets
            var matches = _placesDataSource.AllGroups.Where((group) => group.UniqueId.Equals(uniqueId));
            // Duplicate ids are treated the same as no match: both return null rather than picking
            // one.
            if (matches.Count() == 1) return matches.First();
            return null;
        }

        // If you want to return some PlacesDataItem, or some Title in this instance, you can get the "id" with GetItem
        public static PlacesDataItem GetItem(string uniqueId)
        {
            // Simple linear search is acceptable for small data sets
            var matches = _placesDataSource.AllGroups.SelectMany(group => group.Items).Where((item) => item.UniqueId.Equals(uniqueId));
            // Items are matched across every group, so two places sharing a key in different
            // groups also yield null.
            if (matches.Count() == 1) return matches.First();
            return null;
        }

        /// <summary>
        /// Creates a collection of places.
        /// 
        /// Loads the places from the Package location.
        /// </summary>
        /// <returns>a task that completes when the places are loaded</returns>
        public static async Task LoadLocalDataAsync()
        {
            /* Gets the file inside the Data folder - with the name Places.txt - as a StorageFile */
            StorageFile placesFile = await Windows.ApplicationModel.Package.Current.InstalledLocation.GetFileAsync(@"Data\Places.txt");
            /* Reads the text, sending it as a string and putting on placeData */
            string placeData = await Windows.Storage.FileIO.ReadTextAsync(placesFile);

            /* Obs: The JSON is a file that has an object type. To access it, you need to know the structure.
                    Whatever is inside the JSON file is the Data "folder" that has "Title", "Subtitle", and so on
            */

            /* Parse the data as JSON */
            JsonArray array = JsonArray.Parse(placeData);

            /*  This function is given the groups and all the places in each group. Considering the JSON file as a tree,
                it gives for each node (group), its own leaves (items) */
            CreatePlacesAndPlaceGroups(array);
        }

        /// <summary>
        /// Creates place groups and places that belong to those groups from JSON data.
        /// 
        /// Note: Linear searches are used throughout because the data set is small.  These
        /// operations could be optimized if it was desirable to read a larger list from
        /// Package or local storage that included many groups and places.
        /// </summary>
        /// <param name="array">A <see cref="JsonArray"/> to import groups and places from.</param>
        private static void CreatePlacesAndPlaceGroups(JsonArray array)
        {
            // Each array element is one place; its group is created the first time its key is seen
            // and reused after that.
            foreach (IJsonValue value in array)
            {
                JsonObject obj = value.GetObject(); // Receives the object for every item inside the Data folder

                // A fresh item per element; fields absent from the JSON keep their defaults.
                PlacesDataItem place = new PlacesDataItem();
                // Stays null unless a "group" key with a nested "key" is found, and then the place
                // is not stored anywhere.
                PlacesDataGroup group = null;

                foreach (string key in obj.Keys)
                {
                    IJsonValue actualValue;
                    if (! obj.TryGetValue(key, out actualValue)) continue; // if obj.TryGetValue ISNT true, keep continue....

                    switch (key)
                    {
                        // The place key must be a JSON number and is stored as its string form,
                        // e.g. 7 becomes "7"; a string value throws.
                        case "key": place.UniqueId = actualValue.GetNumber().ToString(); break;
                        case "title": place.Title = actualValue.GetString(); break;
                        // Latitude and longitude must be JSON numbers; a quoted string throws
                        // here.
                        case "latitude": place.Latitude = actualValue.GetNumber(); break;
                        case "longitude": place.Longitude = actualValue.GetNumber(); break;
                        case "subtitle": place.Subtitle = actualValue.GetString(); break;
                        case "descricao": place.Descricao = actualValue.GetString(); break;
                        case "backgroundImage": place.SetImage(actualValue.GetString()); break;
                        case "tileImage": place.SetTileImage(actualValue.GetString()); break;
                        // Keys are visited in object order, so the group may be resolved before or
                        // after the other fields are set.
                        case "group":
                            var groupObject = actualValue.GetObject();
                            IJsonValue groupKey;
                            // if groupObject hasnt key, keep continue. moving into a specified object
                            if (! groupObject.TryGetValue("key", out groupKey))
                            {
                                // Skips only this "group" key; the place is still built but ends
                                // up without a group.
                                continue;
                            }

                            // Finds the match with this Id inside the collection
                            group = _placesDataSource.AllGroups.FirstOrDefault((i) => i.UniqueId.Equals(groupKey.GetString()));

                            // It creates the group, so you can add leave. If group is already created, you can litst item (named item) inside index.
                            if (group == null) group = CreatePlaceGroup(groupObject);

                            // Inside place, you add each category and group information
                            place.Group = group;
                            // The group's key must be a JSON string, unlike the place key, or
                            // GetString throws.
                            break;
                    }
                }

                // Opens the group to add the items within this group (killing the brackets)
                if (group != null) group.Items.Add(place); // If group isn't null, list each place
            }
        }

        /// <summary>
        /// Creates place groups from JSON data.
        /// 
        /// Note: Linear searches are used throughout because the data set is small.  These
        /// operations could be optimized if it was desirable to read a larger list from
        /// Package or local storage that included many groups and places.
        /// </summary>
        /// <param name="obj">A <see cref="JsonObject"/> to import a group.</param>
        /// <returns></returns>
        private static PlacesDataGroup CreatePlaceGroup(JsonObject obj)
        {
            // Fields missing from the JSON stay at their defaults.
            PlacesDataGroup group = new PlacesDataGroup();

            foreach (string key in obj.Keys)
            {
                IJsonValue actualValue;
                if (! obj.TryGetValue(key, out actualValue)) continue;

                switch (key)
                {
                    // Read as a string, matching the GetString lookup used to find existing
                    // groups.
                    case "key": 
                        group.UniqueId = actualValue.GetString();
                        break;
                    case "title":
                        group.Title = actualValue.GetString();
                        break;                        
                    case "subtitle":
                        group.Subtitle = actualValue.GetString();
                        break;

                    case "description":
                        group.Description = actualValue.GetString();
                        break;

                    case "backgroundImage":
                        group.SetImage(actualValue.GetString());
                        break;
                    case "groupImage":
                        group.SetGroupImage(actualValue.GetString());
                        break;
                }
            }
            // Registered before returning so later places with the same group key find it instead
            // of making a duplicate.
            _placesDataSource.AllGroups.Add(group);
            return group;
        }
    }
}
