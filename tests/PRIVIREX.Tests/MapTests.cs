using System.Linq;
using Android.App;
using Android.GoogleMaps;
using Android.Views;
using Xunit;

namespace PRIVIREX.Tests
{
    public class MapTests : PhoneTest
    {
        static MapView Map() => View<MapView>("myGmap");

        static string[] Pins() =>
            Map().Overlays.OfType<ItemizedOverlay>().SelectMany(o => o.Items).Select(p => p.Title + " " + p.Point).ToArray();

        // From the list: a new thermostat whose pin is dropped at a point.
        static void AddPlaced(string name, string number, string place) =>
            Do("click btnadd", "type txtNome " + name, "type txtNumero " + number, "click btnLocalita",
               "drag " + place, "click btnAddpin", "back", "click btnInserisci");

        [Fact]
        public void APinDroppedAtTheCentreGivesTheThermostatItsPlace()
        {
            Start();
            Do("click btnconfigura", "click btnadd", "type txtNome Casa", "type txtNumero 3331234567", "click btnLocalita");
            Assert.IsType<Mappa>(Host.Top);
            Assert.Equal("41.9 12.48333", Map().MapCenter.ToString());

            Do("drag 45.46 9.19", "click btnAddpin");
            Assert.Equal(new[] { "Casa () 45.46 9.19" }, Pins());
            Assert.Equal(ViewStates.Invisible, View<View>("btnAddpin").Visibility);

            Do("back", "click btnInserisci");
            Assert.Null(Host.Dialog);
            Assert.IsType<ListaDevice>(Host.Top);
            Assert.Contains("45.46:9.19:0", Saved("ConfigElenco.txt"));
        }

        [Fact]
        public void AMovedPinGivesItsNewPlaceAfterAPause()
        {
            Start();
            Do("click btnconfigura", "click btnadd", "type txtNome Casa", "type txtNumero 3331234567",
               "click btnLocalita", "click btnAddpin", "tap 41.9 12.48333");
            Assert.Equal("OK", Host.Dialog.Positive);
            Assert.Equal("Sposta", Host.Dialog.Negative);

            Do("no", "drag 44.49 11.34");
            Assert.Equal("pins2", Map().Overlays.OfType<ItemizedOverlay>().Single().Items[0].Marker.Name);
            Do("wait 4.5");
            Assert.Equal(44.49, Parameters.nuovotermostato.lat);
            Assert.Equal(11.34, Parameters.nuovotermostato.lon);

            Do("back", "click btnInserisci");
            Assert.Contains("44.49:11.34:0", Saved("ConfigElenco.txt"));
        }

        [Fact]
        public void TheMapShowsEachThermostatAndATapSelectsIt()
        {
            Start();
            Do("click btnconfigura");
            AddPlaced("Casa", "3331234567", "45.46 9.19");
            AddPlaced("Ufficio", "3337654321", "41.9 12.48333");
            Do("back", "click btnmappa");
            Assert.Equal(new[] { "Casa () 45.46 9.19", "Ufficio () 41.9 12.48333" }, Pins());
            Assert.Equal(ViewStates.Invisible, View<View>("btnAddpin").Visibility);

            Do("tap 45.4 9.2");

            Assert.StartsWith("Casa", Host.Toasts[^1]);
            Do("back", "click btntemp");
            Assert.Equal("PRIVIREX+ Casa(3331234567)", Host.Top.Title);
        }
    }
}
