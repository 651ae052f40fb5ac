// STAND-IN: the flight simulator and its connection library are a host program that can't be had
// here. This plain stand-in lets the weather engine run: it reports the aircraft's position from a
// small text file and keeps every injection in memory, where a run or a test can read it.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;

namespace simconnect
{
    /// <summary>
    /// The aircraft's position as the simulator reports it: degrees, feet above sea level and
    /// feet above ground.
    /// </summary>
    public class aircraft
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public double AboveGround { get; set; }
    }

    /// <summary>
    /// One injection: its kind (snow, weather or winds), the weather values and the load options.
    /// </summary>
    public class injection
    {
        public string Kind { get; set; }
        public Dictionary<string, string> Values { get; set; }
        public Dictionary<string, string> Options { get; set; }
    }

    public class simconnect
    {
        private static readonly List<injection> myInjections = new List<injection>();

        public bool Connected { get; private set; }

        /// <summary>
        /// A copy of every injection received since the process started, oldest first.
        /// </summary>
        public static List<injection> Injections
        {
            get { lock (myInjections) { return new List<injection>(myInjections); } }
        }

        public void Open(string sName)
        {
            Connected = true;
        }

        public void Close()
        {
            Connected = false;
        }

        /// <summary>
        /// Reads "latitude longitude altitude aboveground" from the file that the appSettings key
        /// SimPositionFile names (simposition.txt beside the program by default).
        /// </summary>
        public aircraft GetAircraft()
        {
            if (!Connected)
            {
                throw new InvalidOperationException("Not connected to the simulator.");
            }
            string sFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["SimPositionFile"] ?? "simposition.txt");
            string[] sParts = File.ReadAllText(sFile).Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            return new aircraft
            {
                Latitude = double.Parse(sParts[0], CultureInfo.InvariantCulture),
                Longitude = double.Parse(sParts[1], CultureInfo.InvariantCulture),
                Altitude = double.Parse(sParts[2], CultureInfo.InvariantCulture),
                AboveGround = double.Parse(sParts[3], CultureInfo.InvariantCulture)
            };
        }

        public void Inject(string sKind, Dictionary<string, string> dicValues, Dictionary<string, string> dicOptions)
        {
            if (!Connected)
            {
                throw new InvalidOperationException("Not connected to the simulator.");
            }
            lock (myInjections)
            {
                myInjections.Add(new injection { Kind = sKind, Values = new Dictionary<string, string>(dicValues), Options = new Dictionary<string, string>(dicOptions) });
            }
        }
    }
}
