/*
 * Tests the places data source against JSON files it writes itself. LoadAsync writes the given
 * places as a JSON array into Data\Places.txt under a fresh temporary folder, and points
 * Package.Current.InstalledLocation at that folder. It then loads the data and, even if the load
 * throws, restores the old location and deletes the folder. Each test reads the results back
 * through GetGroups("AllGroups"), GetGroup and GetItem.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BingMapsGeolocationTemplate.Data;
using Windows.ApplicationModel;
using Windows.Storage;
using Xunit;

// The data source is one static instance and every load adds to it: each test uses keys of its own,
// and only the start's test reads the shipped Data\Places.txt.
public class PlacesDataSourceTests
{
    private static string Place(int key, string title, string group)
    {
        // The key is written as a JSON number and the group text is pasted in as raw JSON, so
        // callers pass an object literal; Place(201, "Achado", "{\"key\": \"Achar\"}") gives
        // {"key": 201, "title": "Achado", "latitude": -22.4, "longitude": -45.4, "group": {"key":
        // "Achar"}}, and a null group leaves the field out.
        return "{\"key\": " + key + ", \"title\": \"" + title + "\", \"latitude\": -22.4, \"longitude\": -45.4" +
            (group == null ? "" : ", \"group\": " + group) + "}";
    }

    // Loads the given places as if they were the app's Data\Places.txt.
    private static async Task LoadAsync(params string[] places)
    {
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(Path.Combine(folder, "Data"));
        File.WriteAllText(Path.Combine(folder, "Data", "Places.txt"), "[" + string.Join(",", places) + "]");
        // Package.Current is one shared instance, so the old folder is kept for the finally block;
        // without it, the shipped-places test could read a deleted folder.
        StorageFolder installed = Package.Current.InstalledLocation;
        Package.Current.InstalledLocation = new StorageFolder(folder);
        try
        {
            await PlacesDataSource.LoadLocalDataAsync();
        }
        finally
        {
            Package.Current.InstalledLocation = installed;
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public async Task StartLoadsTheShippedPlacesIntoTheirGroups()
    {
        await PlacesDataSource.LoadLocalDataAsync();

        // Other tests' groups may already be loaded, so only the three shipped group keys are
        // kept; the "Pontos" key carries the title "Pontos turísticos".
        var groups = PlacesDataSource.GetGroups("AllGroups").Where(g => new[] { "Empresas", "Restaurantes", "Pontos" }.Contains(g.UniqueId)).ToList();
        Assert.Equal(new[] { "Empresas", "Restaurantes", "Pontos turísticos" }, groups.Select(g => g.Title));
        Assert.All(groups, g => Assert.Equal(2, g.Items.Count));
        Assert.All(groups, g => Assert.All(g.Items, item => Assert.Same(g, item.Group)));

        PlacesDataItem elderia = groups[0].Items[0];
        Assert.Equal("1", elderia.UniqueId);
        Assert.Equal("ELDERIA", elderia.Title);
        Assert.Equal("Onde tudo começa.", elderia.Descricao);
        Assert.Equal(-22.427809, elderia.Latitude);
        Assert.Equal(-45.44975, elderia.Longitude);
    }

    [Fact]
    public async Task GetGroupOpensAGroupWithItsPlaces()
    {
        await LoadAsync(Place(101, "Primeiro", "{\"key\": \"Abrir\", \"title\": \"Abrir grupo\"}"),
                        Place(102, "Segundo", "{\"key\": \"Abrir\", \"title\": \"Abrir grupo\"}"));

        PlacesDataGroup group = PlacesDataSource.GetGroup("Abrir");
        Assert.Equal("Abrir grupo", group.Title);
        Assert.Equal(new[] { "Primeiro", "Segundo" }, group.Items.Select(i => i.Title));
    }

    [Fact]
    public async Task GetItemFindsAPlaceByItsNumberKey()
    {
        await LoadAsync(Place(201, "Achado", "{\"key\": \"Achar\"}"));

        // The key was a JSON number, 201, but it is looked up as the string "201".
        PlacesDataItem place = PlacesDataSource.GetItem("201");
        Assert.Equal("Achado", place.Title);
        Assert.Equal("Achar", place.Group.UniqueId);
    }

    [Fact]
    public void GetGroupsRefusesAnyIdButAllGroups()
    {
        Assert.Throws<ArgumentException>(() => PlacesDataSource.GetGroups("allgroups"));
    }

    [Fact]
    public async Task APlaceKeyThatTwoPlacesShareFindsNoPlace()
    {
        await LoadAsync(Place(301, "Um", "{\"key\": \"Repetido1\"}"), Place(301, "Outro", "{\"key\": \"Repetido2\"}"));

        Assert.NotNull(PlacesDataSource.GetGroup("Repetido2"));
        // Both places share key 301; the second one's group is still created, yet the key finds no
        // place.
        Assert.Null(PlacesDataSource.GetItem("301"));
    }

    [Fact]
    public async Task APlaceWithoutAGroupKeyOrGroupIsStoredNowhere()
    {
        // One place has a group object with no key, and the other has no group at all.
        await LoadAsync(Place(401, "Sem chave", "{\"title\": \"Grupo sem chave\"}"), Place(402, "Sem grupo", null));

        Assert.Null(PlacesDataSource.GetItem("401"));
        Assert.Null(PlacesDataSource.GetItem("402"));
        Assert.DoesNotContain(PlacesDataSource.GetGroups("AllGroups"), g => g.Title == "Grupo sem chave");
    }

    [Fact]
    public async Task PlacesNamingTheSameGroupKeyShareOneGroup()
    {
        await LoadAsync(Place(501, "A", "{\"key\": \"Juntos\"}"));
        // A second, separate load names the same group key, and its place joins the group built by
        // the first load.
        await LoadAsync(Place(502, "B", "{\"key\": \"Juntos\"}"));

        PlacesDataGroup group = PlacesDataSource.GetGroup("Juntos");
        Assert.Same(group, PlacesDataSource.GetItem("501").Group);
        Assert.Same(group, PlacesDataSource.GetItem("502").Group);
        Assert.Equal(2, group.Items.Count);
    }
}
