using Android.App;
using Xunit;

namespace PRIVIREX.Tests
{
    public class MenuTests : PhoneTest
    {
        [Fact]
        public void FirstStartShowsSplashThatClosesOnTouchThenTheMenu()
        {
            Parameters.splashok = false;
            Phone.Boot(files);
            Assert.IsType<Splash>(Host.Top);

            Do("click Img");

            Assert.IsType<Activity1>(Host.Top);
            Assert.Equal(new[] { "Info", "Termostati", "Temperature", "Mappa", "News" },
                new[] { Text("btnswitch"), Text("btnconfigura"), Text("btntemp"), Text("btnmappa"), Text("btnnews") });
        }

        [Fact]
        public void SplashClosesItselfAfterFiveSeconds()
        {
            Parameters.splashok = false;
            Phone.Boot(files);
            Do("wait 4");
            Assert.IsType<Splash>(Host.Top);
            Do("wait 1.5");
            Assert.IsType<Activity1>(Host.Top);
        }

        [Fact]
        public void InfoOpensAndBackReturnsToTheMenu()
        {
            Start();
            Do("click btnswitch");
            Assert.IsType<vinfo>(Host.Top);
            Do("back");
            Assert.IsType<Activity1>(Host.Top);
        }

        [Fact]
        public void NewsOpensTheNewsPage()
        {
            Start();
            Do("click btnnews");
            Assert.Equal("http://www.news-site.example/Table/Generali/", Assert.Single(Host.Pages));
            Assert.IsType<Activity1>(Host.Top);
        }
    }
}
