/*
 * Checks the belrovex weather formatter with table-driven cases: wind degrees to compass text,
 * condition text and icon file from type, coverage and rate, and the splitting of a winds-aloft
 * string into its parts.
 */
using belrovex.functions;
using Xunit;

namespace tests.belrovex
{
    /// <summary>
    /// The display rules of functions/weather.cs.
    /// </summary>
    public class weathertests
    {
        private readonly weather myWx = new weather();

        /// <summary>
        /// The cases pin the band edges: 11 gives N, 12 gives NNE, 348 gives NNW and 349 wraps back
        /// to N; values outside 0 to 360 come back as the input string.
        /// </summary>
        [Theory]
        [InlineData("0", "N")]
        [InlineData("11", "N")]
        [InlineData("12", "NNE")]
        [InlineData("101", "E")]
        [InlineData("102", "ESE")]
        [InlineData("191", "S")]
        [InlineData("258", "WSW")]
        [InlineData("348", "NNW")]
        [InlineData("349", "N")]
        [InlineData("360", "N")]
        [InlineData("361", "361")]
        [InlineData("-5", "-5")]
        public void WindDirectionBandsAndEdges(string sDir, string sExpected)
        {
            Assert.Equal(sExpected, myWx.GetWindDirection(sDir));
        }

        /// <summary>
        /// A rate of 0 drops the intensity word (RAIN rather than MODERATE RAIN); with type 0 the
        /// text follows coverage alone: 3 gives PARTLY CLOUDY, 7 MOSTLY CLOUDY, 8 OVERCAST and 0
        /// CLEAR.
        /// </summary>
        [Theory]
        [InlineData("1", "8", "3", "MODERATE RAIN")]
        [InlineData("1", "8", "0", "RAIN")]
        [InlineData("2", "8", "5", "HEAVY SNOW")]
        [InlineData("3", "0", "5", "HAZY")]
        [InlineData("4", "5", "0", "THUNDERSTORM IN VICNITY")]
        [InlineData("6", "4", "1", "TOWERING CLOUDS LIGHT SHOWER")]
        [InlineData("0", "3", "0", "PARTLY CLOUDY")]
        [InlineData("0", "7", "0", "MOSTLY CLOUDY")]
        [InlineData("0", "8", "0", "OVERCAST")]
        [InlineData("0", "0", "0", "CLEAR")]
        public void ConditionsFollowTypeRateAndCoverage(string sType, string sCov, string sRate, string sExpected)
        {
            Assert.Equal(sExpected, myWx.GetWeatherConditions(sType, sCov, sRate));
        }

        [Theory]
        [InlineData("1", "0", "0", "rain.png")]
        [InlineData("3", "0", "0", "fog.png")]
        [InlineData("5", "0", "0", "fog.png")]
        [InlineData("4", "8", "5", "thunderstorm.png")]
        [InlineData("6", "2", "3", "rain.png")]
        [InlineData("6", "8", "0", "overcast.png")]
        [InlineData("0", "5", "0", "mostly-cloudy.png")]
        [InlineData("0", "0", "0", "clear.png")]
        public void IconsFollowTypeRateAndCoverage(string sType, string sCov, string sRate, string sIcon)
        {
            // Only the end of the path is checked, with backslash separators, so the folder in
            // front of it may differ.
            Assert.EndsWith("\\images\\wxicons\\" + sIcon, myWx.GetWeatherImage(sType, sCov, sRate));
        }

        [Fact]
        public void WindsAloftAreSplitIntoTheirParts()
        {
            // A six-digit head carries a three-digit speed (070125 gives 070 and 125) and a
            // five-digit one a two-digit speed (27012 gives 270 and 12); the temperature after the
            // bar is returned as dew too, and empty input gives four empty strings.
            var dic = myWx.GetWindsTempsAloft("070125|-9");
            Assert.Equal(new[] { "070", "125", "-9", "-9" }, new[] { dic["wnddir"], dic["wndspd"], dic["temp"], dic["dew"] });
            dic = myWx.GetWindsTempsAloft("27012|5");
            Assert.Equal(new[] { "270", "12" }, new[] { dic["wnddir"], dic["wndspd"] });
            dic = myWx.GetWindsTempsAloft("");
            Assert.Equal(new[] { "", "", "", "" }, new[] { dic["wnddir"], dic["wndspd"], dic["temp"], dic["dew"] });
        }
    }
}
