using System.Collections.Generic;
using System.Threading.Tasks;
using valrovel.functions;
using valrovel.models;
using Xunit;

namespace tests.valrovel
{
    /// <summary>
    /// The rules of download.cs, fed by the weather-service stand-in's stations or by lists.
    /// </summary>
    public class downloadtests
    {
        private static async Task<download> LiveAt(string sLat, string sLon, string sAlt, string sAgl)
        {
            globalsettings._SerialKey = "TEST-KEY";
            globalsettings.Latitude = sLat;
            globalsettings.Longitude = sLon;
            globalsettings.Altitude = sAlt;
            globalsettings.AboveGround = sAgl;
            download myDown = new download();
            await myDown.GetLiveWeatherAPI();
            return myDown;
        }

        private static string[] Clouds()
        {
            return new[] { globalsettings.Cld0, globalsettings.CldCov0, globalsettings.Cld1, globalsettings.CldCov1, globalsettings.Cld2, globalsettings.CldCov2 };
        }

        private static string[] Wind()
        {
            return new[] { globalsettings.WindDir, globalsettings.WindSpd, globalsettings.WindGust };
        }

        [Fact]
        public async Task CloudLayersFoldIntoTheThreeBands()
        {
            // One layer below 10000 ft stays in slot 0
            await LiveAt("33.40", "-112.00", "5000", "4000");
            Assert.Equal(new[] { "8000", "2", "0", "0", "0", "0" }, Clouds());
            // Two layers below 10000 ft merge at the lower base with the larger coverage
            await LiveAt("37.60", "-122.40", "5000", "4000");
            Assert.Equal(new[] { "1500", "6", "0", "0", "0", "0" }, Clouds());
            // Two layers between 10000 and 19000 ft merge into slot 1, the third goes to slot 2
            await LiveAt("47.40", "-122.30", "5000", "4000");
            Assert.Equal(new[] { "0", "0", "12000", "6", "22000", "8" }, Clouds());
        }

        [Fact]
        public async Task VctsBuildsAConvectiveDeckUnderAHighBase()
        {
            await LiveAt("25.80", "-80.30", "5000", "4000");
            Assert.Equal("4", globalsettings.WxType);
            int iCld0 = int.Parse(globalsettings.Cld0);
            Assert.InRange(iCld0, 2500, 5999);
            Assert.Contains(globalsettings.CldCov0, new[] { "1", "2" });
            // The reported base layer moves up one slot, the next one to slot 2
            Assert.Equal(new[] { "12000", "4", "25000", "6" }, new[] { globalsettings.Cld1, globalsettings.CldCov1, globalsettings.Cld2, globalsettings.CldCov2 });
            Assert.Equal("0", globalsettings.Rate);
            Assert.Equal("1", globalsettings.VCTS);
        }

        [Fact]
        public async Task SnowTypeReplacesTheDeckWithTwoOvercastLayers()
        {
            await LiveAt("39.80", "-104.70", "9000", "3600");
            Assert.Equal("3", globalsettings.WxType);
            Assert.Equal(new[] { "-1800", "8", "-1600", "8", "0", "0" }, Clouds());
        }

        [Fact]
        public async Task WindsAloftTakeTheBandOfTheAltitude()
        {
            // 36000 ft is in the 250 mb band
            await LiveAt("36.10", "-115.20", "36000", "33800");
            Assert.Equal(new[] { "260", "60", "0" }, Wind());
            // A six-character head carries a three-digit speed
            await LiveAt("47.40", "-122.30", "36000", "35600");
            Assert.Equal(new[] { "250", "105", "0" }, Wind());
            // 60000 ft is in the top band
            await LiveAt("37.60", "-122.40", "60000", "60000");
            Assert.Equal(new[] { "300", "35", "0" }, Wind());
        }

        [Fact]
        public async Task SurfaceWindIsUsedBelow1000FeetAboveGround()
        {
            // Above ground decides even at a high altitude; a calm, empty direction becomes 000
            await LiveAt("33.40", "-112.00", "5500", "500");
            Assert.Equal(new[] { "000", "0", "0" }, Wind());
            await LiveAt("37.60", "-122.40", "900", "900");
            Assert.Equal(new[] { "280", "15", "22" }, Wind());
        }

        [Fact]
        public void WindsAloftAreInterpolatedBetweenBands()
        {
            List<_Weather> data = new List<_Weather> { new _Weather {
                Press = "1013", WndDir = "090", WndSpd = "5", WndGust = "9",
                Upr1000 = "10010|15", Upr925 = "12010|12", Upr850 = "27010|10", Upr700 = "29030|0", Upr500 = "30040|-20",
                Upr400 = "30040|-30", Upr300 = "30040|-40", Upr250 = "30040|-45", Upr200 = "30040|-50", Upr150 = "30040|-55", Upr100 = "31045|-60" } };
            download myDown = new download();

            globalsettings.Altitude = "7500";
            globalsettings.AboveGround = "6000";
            myDown.GetWindTempAloftLive(data);
            Assert.Equal(new[] { "280", "20" }, new[] { globalsettings.WindDir, globalsettings.WindSpd });
            Assert.Equal("1013", globalsettings.Press);

            // Equal speeds either side keep the lower band's speed
            globalsettings.Altitude = "1750";
            globalsettings.AboveGround = "1750";
            myDown.GetWindTempAloftLive(data);
            Assert.Equal(new[] { "110", "10" }, new[] { globalsettings.WindDir, globalsettings.WindSpd });

            // Below 1000 ft above ground the surface wind is copied with its gust
            globalsettings.AboveGround = "300";
            myDown.GetWindTempAloftLive(data);
            Assert.Equal(new[] { "090", "5", "9" }, Wind());

            // Above 53000 ft the top level is used as it is
            globalsettings.Altitude = "55000";
            globalsettings.AboveGround = "50000";
            myDown.GetWindTempAloftPreset(new List<_PresetWeather> { new _PresetWeather { Press = "1000", Upr100 = "31045|-60" } });
            Assert.Equal(new[] { "310", "45", "0" }, Wind());
        }

        [Fact]
        public async Task SnowUpdateCopiesTypeRateAndDepth()
        {
            globalsettings.Latitude = "39.80";
            globalsettings.Longitude = "-104.70";
            await new download().GetSnowLive();
            Assert.Equal(new[] { "3", "3", "6" }, new[] { globalsettings.WxType, globalsettings.Rate, globalsettings.Snow });

            new download().GetSnowPreset(new List<_PresetWeather> { new _PresetWeather { Wxtype = "2", Rate = "5", Snow = "9" } });
            Assert.Equal(new[] { "2", "5", "9" }, new[] { globalsettings.WxType, globalsettings.Rate, globalsettings.Snow });
        }
    }
}
