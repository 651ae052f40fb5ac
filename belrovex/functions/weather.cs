/*
 * Turns raw weather values into display text and icon paths. GetWindDirection maps a bearing in
 * degrees to one of sixteen compass labels. GetWeatherConditions and GetWeatherImage read the same
 * condition, coverage and rate codes to give a caption and an icon file. GetWindsTempsAloft splits
 * a packed wind and temperature cell into a dictionary. Between calls, no state is held apart from
 * the folder helper used to build icon paths.
 */
using belrovex.models;
using System;
using System.Collections.Generic;
using System.Threading;

#pragma warning disable CA1416

namespace belrovex.functions
{
    class weather
    {
        folder myFolder;

        // Convert abbrivations
        //        N 348.75 to 360 WX_WIND_SOURCE_NORTH 0	 
        //        N 0 to 11.25  WX_WIND_SOURCE_NORTH 0	 
        //        NNE 11.25 to 33.75  WX_WIND_SOURCE_NNE 
        //        NE 33.75 to 56.25 WX_WIND_SOURCE_NE 
        //        ENE 56.25 to 78.75 WX_WIND_SOURCE_ENE 
        //        E 78.75 to 101.25 WX_WIND_SOURCE_EAST
        //        ESE 101.25 to 123.75 WX_WIND_SOURCE_ESE 
        //        SE 123.75 to 146.25  WX_WIND_SOURCE_SE 
        //        SSE 146.25 to 168.75 WX_WIND_SOURCE_SSE 
        //        S 168.75 to 191.25 WX_WIND_SOURCE_SOUTH 
        //        SSW 191.25 to 213.75 WX_WIND_SOURCE_SSW 
        //        SW 213.75 to 236.25 WX_WIND_SOURCE_SW 
        //        WSW 236.25 to 258.75 WX_WIND_SOURCE_WSW 
        //        W 258.75 to 281.25  WX_WIND_SOURCE_WEST 
        //        WNW 281.25 to 303.75 WX_WIND_SOURCE_WNW 
        //        NW 303.75 to 326.25 WX_WIND_SOURCE_NW 
        //        NNW 326.25 to 348.75 WX_WIND_SOURCE_NNW

        public string GetWindDirection(string sVal)
        {
            // Convert.ToInt32 throws FormatException for text that is not a whole number, and the
            // exception reaches the caller; a null string converts to 0 and yields "N".
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            switch (Convert.ToInt32(sVal))
            {
                // The cut points are the table's half-degree bounds truncated to integers, and
                // each band includes its upper value: 11 is "N", 12 is "NNE", 100 is "E" and 349
                // is "N".
                case > 348 when Convert.ToInt32(sVal) <= 360:
                    sVal = "N";
                    break;
                case > 0 when Convert.ToInt32(sVal) <= 11:
                    sVal = "N";
                    break;
                case > 11 when Convert.ToInt32(sVal) <= 33:
                    sVal = "NNE";
                    break;
                case > 33 when Convert.ToInt32(sVal) <= 56:
                    sVal = "NE";
                    break;
                case > 56 when Convert.ToInt32(sVal) <= 78:
                    sVal = "ENE";
                    break;
                case > 78 when Convert.ToInt32(sVal) <= 101:
                    sVal = "E";
                    break;
                case > 101 when Convert.ToInt32(sVal) <= 123:
                    sVal = "ESE";
                    break;
                case > 123 when Convert.ToInt32(sVal) <= 146:
                    sVal = "SE";
                    break;
                case > 146 when Convert.ToInt32(sVal) <= 168:
                    sVal = "SSE";
                    break;
                case > 168 when Convert.ToInt32(sVal) <= 191:
                    sVal = "S";
                    break;
                case > 191 when Convert.ToInt32(sVal) <= 213:
                    sVal = "SSW";
                    break;
                case > 213 when Convert.ToInt32(sVal) <= 236:
                    sVal = "SW";
                    break;
                case > 236 when Convert.ToInt32(sVal) <= 258:
                    sVal = "WSW";
                    break;
                case > 258 when Convert.ToInt32(sVal) <= 281:
                    sVal = "W";
                    break;
                case > 281 when Convert.ToInt32(sVal) <= 303:
                    sVal = "WNW";
                    break;
                case > 303 when Convert.ToInt32(sVal) <= 326:
                    sVal = "NW";
                    break;
                case > 326 when Convert.ToInt32(sVal) <= 348:
                    sVal = "NNW";
                    break;
                // Zero needs its own case because every band above requires a value greater than
                // its lower bound. Values below 0 or above 360 match no case, so the input string
                // is returned unchanged.
                case 0:
                    sVal = "N";
                    break;
            }
            return sVal;
        }

        // Used when there is no manual override for Rain, Snow, Thunderstorm conditions
        public string GetWeatherConditions(string sVal, string sCov, string sRate)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            string sCloud;
            // sVal selects the condition and sRate its intensity; sCov is read only when sVal
            // matches none of the listed codes. Example: sVal "1" with sRate "3" gives "MODERATE
            // RAIN", while a rate other than 1, 3 or 5 gives plain "RAIN".
            switch (sVal)
            {
                case "1":
                    sCloud = sRate switch
                    {
                        "1" => "LIGHT RAIN",
                        "3" => "MODERATE RAIN",
                        "5" => "HEAVY RAIN",
                        _ => "RAIN",
                    };
                    break;
                case "2":
                    sCloud = sRate switch
                    {
                        "1" => "LIGHT SNOW",
                        "3" => "MODERATE SNOW",
                        "5" => "HEAVY SNOW",
                        _ => "SNOW",
                    };
                    break;
                case "3":
                    // Codes 3 and 5 ignore both rate and coverage.
                    sCloud = "HAZY";
                    break;
                case "4":
                    // For thunderstorms a rate of "0" gets its own caption, whereas rain and snow
                    // treat it as the generic value.
                    sCloud = sRate switch
                    {
                        "0" => "THUNDERSTORM IN VICNITY",
                        "1" => "LIGHT THUNDERSTORM",
                        "3" => "MODERATE THUNDERSTORM",
                        "5" => "HEAVY THUNDERSTORM",
                        _ => "THUNDERSTORM",
                    };
                    break;
                case "5":
                    sCloud = "FOGGY";
                    break;
                case "6":
                    sCloud = sRate switch
                    {
                        "0" => "TOWERING CLOUDS",
                        "1" => "TOWERING CLOUDS LIGHT SHOWER",
                        "3" => "TOWERING CLOUDS MODERATE SHOWER",
                        "5" => "TOWERING CLOUDS HEAVY SHOWER",
                        _ => "TOWERING CLOUDS",
                    };
                    break;
                default:
                    // Any unlisted or null condition falls through to coverage: "1" to "3" is
                    // partly cloudy, "4" to "7" mostly cloudy, "8" overcast, and anything else,
                    // including null or "0", clear.
                    sCloud = sCov switch
                    {
                        "1" or "2" or "3" => "PARTLY CLOUDY",
                        "4" or "5" or "6" or "7" => "MOSTLY CLOUDY",
                        "8" => "OVERCAST",
                        _ => "CLEAR",
                    };
                    break;
            }
            return sCloud;
        }

        // Set Mock Icon graphic
        public string GetWeatherImage(string sVal, string sCov, string sRate)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            string sImg;
            // Reads the same codes as GetWeatherConditions but is coarser: codes 3 and 5 share
            // fog.png, and intensity matters only for code 6.
            switch (sVal)
            {
                case "1":
                    // Each GetFolder call builds a fresh folder helper; the paths are absolute and
                    // are not checked for existence.
                    sImg = GetFolder() + "\\images\\wxicons\\rain.png";
                    break;
                case "2":
                    sImg = GetFolder() + "\\images\\wxicons\\snow.png";
                    break;
                case "3":
                    sImg = GetFolder() + "\\images\\wxicons\\fog.png";
                    break;
                case "4":
                    sImg = GetFolder() + "\\images\\wxicons\\thunderstorm.png";
                    break;
                case "5":
                    sImg = GetFolder() + "\\images\\wxicons\\fog.png";
                    break;
                case "6":
                    // Code 6 with a rate of 1, 3 or 5 shows the rain icon; any other rate falls
                    // back to the coverage icon, so with rate "0" and coverage "2" the caption
                    // reads "TOWERING CLOUDS" while the picture is partly-cloud.png.
                    switch (sRate)
                    {
                        case "1":
                        case "3":
                        case "5":
                            sImg = GetFolder() + "\\images\\wxicons\\rain.png";
                            break;
                        default:
                            switch (sCov)
                            {
                                case "1":
                                case "2":
                                case "3":
                                    sImg = GetFolder() + "\\images\\wxicons\\partly-cloud.png";
                                    break;
                                case "4":
                                case "5":
                                case "6":
                                case "7":
                                    sImg = GetFolder() + "\\images\\wxicons\\mostly-cloudy.png";
                                    break;
                                case "8":
                                    sImg = GetFolder() + "\\images\\wxicons\\overcast.png";
                                    break;
                                default:
                                    sImg = GetFolder() + "\\images\\wxicons\\clear.png";
                                    break;
                            }
                            break;
                    }
                    break;
                default:
                    // These are the same coverage bands as the caption's default branch, so the
                    // text and the icon agree for unlisted codes.
                    switch (sCov)
                    {
                        case "1":
                        case "2":
                        case "3":
                            sImg = GetFolder() + "\\images\\wxicons\\partly-cloud.png";
                            break;
                        case "4":
                        case "5":
                        case "6":
                        case "7":
                            sImg = GetFolder() + "\\images\\wxicons\\mostly-cloudy.png";
                            break;
                        case "8":
                            sImg = GetFolder() + "\\images\\wxicons\\overcast.png";
                            break;
                        default:
                            sImg = GetFolder() + "\\images\\wxicons\\clear.png";
                            break;
                    }
                    break;
            }
            return sImg;
        }

        // Split cell value into wind dir, spd, temp and dewpoint
        public Dictionary<string, string> GetWindsTempsAloft(string sVal)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            // Both branches add the same four keys, which are left empty when the input is null or
            // empty, so callers can index the dictionary without a key check unless parsing
            // throws.
            Dictionary<string, string> dicList = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(sVal))
            {
                // Example: 070125|9 convert to below format
                //                  METAR winds at sea level:        070 at 6 kts
                //                  temperature at sea level:        9 degrees Celsius (48 degrees Fahrenheit, 282 degrees Kelvin)
                //                  dewpoint at sea level:           9 degrees Celsius (48 degrees Fahrenheit, 282 degrees Kelvin)
                //                  estimated relative humidity:        100 %
                string[] strArray = sVal.Split('|');
                // The group before the bar needs at least five characters; a shorter one throws
                // ArgumentOutOfRangeException, and a value with no bar throws
                // IndexOutOfRangeException at strArray[1].
                string sWindDir = strArray[0].Substring(0, 3);
                // A six-character group carries a three-digit speed: "070125" gives direction
                // "070" and speed "125". Any other length takes two digits, so "07012" gives speed
                // "12".
                string sWindSpd = strArray[0].Length switch
                {
                    6 => strArray[0].Substring(3, 3),
                    _ => strArray[0].Substring(3, 2),
                };

                // Only the part after the first bar is used; any further bar-separated parts are
                // ignored.
                string sTemp = strArray[1];

                dicList.Add("temp", sTemp);
                dicList.Add("dew", sTemp);
                dicList.Add("wnddir", sWindDir);
                dicList.Add("wndspd", sWindSpd);
            }
            else
            {
                dicList.Add("temp", "");
                dicList.Add("dew", "");
                dicList.Add("wnddir", "");
                dicList.Add("wndspd", "");
            }
            return dicList;
        }

        // Returns local application folder path
        private string GetFolder()
        {
            // Creates a new folder helper on every call; the helper's fields are reassigned each
            // time, so the result is the executable's directory on every call.
            myFolder = new folder();
            return myFolder.GetFolder();
        }
    }
}
