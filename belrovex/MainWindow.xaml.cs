/*
 * Runs the main window of a flight-simulator weather app. The splash's close event builds the
 * panels, checks the user's profile and opens the first dialog. After that, navbar, header and
 * dialog events change which canvases and child controls are visible. Three WinForms timers
 * refresh the main weather panel, reload favourite airports and start a background export
 * download. The valrovel engine is configured from globalsettings and started and stopped from the
 * navbar, and its completion event fills two static lists that the weather timer passes to the
 * main panel. Most state lives in static globalsettings fields, which this window both reads and
 * writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using System.Windows.Threading;
using System.Net.Http;
using LiteDB;
using System.ComponentModel;
using belrovex.functions;
using belrovex.models;
using belrovex.controls;
using valrovel;

namespace belrovex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Refreshes the main weather panel. It starts at 5000 ms, and each tick resets the
        /// interval: 30000 ms while the engine runs, 600000 ms while it is idle. CtlWxStartup_GoOK
        /// sets 1000 ms right after the engine starts.
        /// </summary>
        private System.Windows.Forms.Timer tmrWx;
        /// <summary>
        /// Reloads the favourites panel. InitFavAirports enables it, the first tick comes after
        /// 5000 ms, and that tick raises the interval to 600000 ms, so later reloads come every ten
        /// minutes.
        /// </summary>
        private System.Windows.Forms.Timer tmrFavAirports;
        /// <summary>
        /// Starts the export download. Its tick turns the timer off while wrkExports runs, and
        /// WrkExports_RunWorkerCompleted turns it back on at 900000 ms, so one download finishes
        /// before the next is scheduled.
        /// </summary>
        private System.Windows.Forms.Timer tmrExports;
        /// <summary>
        /// Runs GetExportFile off the UI thread. BackgroundWorker raises RunWorkerCompleted through
        /// the synchronization context that was current when RunWorkerAsync was called, which here
        /// is the UI thread's.
        /// </summary>
        private System.ComponentModel.BackgroundWorker wrkExports;
        private errorhandling myErr;
        private registry myReg;
        private settings mySet;
        private animations myAnim;
        private airports myAir;
        private updates myUpdate;
        private security mySec;
        private managedlls myDLL;
        private backups myBack;
        private download myDown;
        private database myDB;
        /// <summary>
        /// Stays null until synthesis first starts. CtlWxStartup_GoOK replaces it with a new
        /// instance on every start, and the stop branch of CtlNavBar_GoStart calls EndWeatherEngine
        /// on it.
        /// </summary>
        private valrovel.valrovel myWx;
        private controls.splash ctlSplash;
        private controls.header ctlHeader;
        private controls.welcome ctlWelcome;
        private controls.favairports ctlFavAirports;
        private controls.weather ctlWeather;
        /// <summary>
        /// The favourite-airport and search views are separate weather controls, so ResetWeather
        /// can take them out of the wx canvas while the main ctlWeather panel stays.
        /// </summary>
        private controls.weather ctlFavAirportWeather;
        private controls.weather ctlSearchWeather;
        private controls.weatherpopup ctlWxPopup;
        private controls.presets ctlPresets;
        private controls.settingsgeneral ctlGenSettings;
        private controls.navbar ctlNavBar;
        private controls.addfavairports ctlAddFavAirports;
        private controls.searchwx ctlSearchWx;
        private controls.update ctlUpdate;
        private controls.alert ctlAlert;
        private controls.register ctlRegister;
        private controls.wxstartup ctlWxStartup;
        /// <summary>
        /// All four tour steps share this one field. Each step replaces it, so a removal from any
        /// tooltip canvas acts only on the control the field holds at that moment.
        /// </summary>
        private controls.toolhelp ctlTooltip;
        static HttpClient client = new HttpClient();
        /// <summary>
        /// Engine results converted to this app's models: wxdata holds live data and presetdata
        /// holds preset data. Both stay empty until the first GoComplete, and TmrWx_Tick reads
        /// them.
        /// </summary>
        private static List<_Weather> wxdata = new List<_Weather>();
        private static List<_PresetWeather> presetdata = new List<_PresetWeather>();

        /// <summary>
        /// Builds the window behind a splash. It stops if another copy is running, seeds
        /// globalsettings with start-up defaults, creates the three timers disabled at 5000 ms and
        /// wires the export worker. Everything else waits for the splash's GoClose event.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // PREVENT MULTIPLE INSTANCES OF SOFTWARE FROM RUNNING
            System.Diagnostics.Process proc = System.Diagnostics.Process.GetCurrentProcess();
            // GetProcessesByName counts this process too, so a count above one means another copy
            // with the same process name is already running on this machine, and this window
            // closes without building anything more.
            if (System.Diagnostics.Process.GetProcessesByName(proc.ProcessName, proc.MachineName).Length > 1)
            {
                // The return after Close keeps the duplicate copy from creating timers, the worker
                // or the splash.
                Close();
                return;
            }

            // The Personal special folder is the user's Documents folder; it is used as the
            // TELRETIA base folder.
            globalsettings.TELRETIAFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // These defaults put the engine on standby with the start dialog armed. ShowWxStartup
            // true means the next navbar start click opens the start dialog instead of stopping
            // the engine. The Icao default gives the idle weather timer a station, because
            // TmrWx_Tick skips the download when Icao is empty.
            globalsettings.InitialStartup = true;
            globalsettings.WeatherEngineOn = false;
            globalsettings.WeatherEngineStatus = "On Standby";
            globalsettings.ShowWxStartup = true;
            globalsettings.NavBar = "L";
            globalsettings.SubNavBar = "SI";
            globalsettings.Icao = "KPHX";

            // WinForms timers raise Tick through the UI thread's message loop, so the tick
            // handlers can use the WPF controls directly. All three timers stay off until later
            // code enables them.
            tmrWx = new System.Windows.Forms.Timer();
            tmrWx.Enabled = false;
            tmrWx.Interval = 5000;
            tmrWx.Tick += TmrWx_Tick;

            tmrFavAirports = new System.Windows.Forms.Timer();
            tmrFavAirports.Enabled = false;
            tmrFavAirports.Interval = 5000;
            tmrFavAirports.Tick += TmrFavAirports_Tick;

            tmrExports = new System.Windows.Forms.Timer();
            tmrExports.Enabled = false;
            tmrExports.Interval = 5000;
            tmrExports.Tick += TmrExports_Tick;

            // The worker is wired once here and reused for every export run, with TmrExports_Tick
            // as the only place it is started.
            wrkExports = new System.ComponentModel.BackgroundWorker();
            wrkExports.DoWork += WrkExports_DoWork;
            wrkExports.RunWorkerCompleted += WrkExports_RunWorkerCompleted;

            // The splash raises GoClose, and CloseSplash then runs the rest of the start-up.
            InitSplash();
        }

        private void frmWindow_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the check lets a left-button
            // press anywhere on the window drag it.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                DragMove();
            }
        }


        /// <summary>
        /// Refreshes the main weather panel in one of three ways, chosen on each tick, and does
        /// nothing without a serial key. Example: with the engine idle, the first tick comes 5000
        /// ms after InitWeatherByIcao enables the timer. It downloads live weather, reloads the
        /// panel and sets the next tick 600000 ms later.
        /// </summary>
        private async void TmrWx_Tick(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(globalsettings.SerialKey))
            {
                // ResetWeather drops any search or favourite-airport weather view from the wx
                // canvas, so each tick brings the main panel back.
                ResetWeather();
                if (globalsettings.WeatherEngineOn)
                {
                    // While the engine runs, the panel is refreshed every 30 seconds from the data
                    // the engine last delivered through MyWx_GoComplete, and no download happens
                    // here.
                    tmrWx.Interval = 30000;
                    if (globalsettings.EnableLiveWeather && wxdata.Count() > 0)
                    {
                        // The loop ends with globalsettings.Icao set to the last entry's station,
                        // and the panel then receives the whole list.
                        foreach (_Weather d in wxdata)
                        {
                            globalsettings.Icao = d.Icao;
                        }

                        await ctlWeather.LoadWeatherEngineWeather(wxdata);
                    }
                    else
                    {
                        // Control also reaches this branch in live mode while wxdata is still
                        // empty; presetdata is then passed instead.
                        foreach (_PresetWeather d in presetdata)
                        {
                            globalsettings.Icao = d.Icao;
                        }

                        await ctlWeather.LoadPresetWeather(presetdata);
                    }
                }
                else
                {
                    // With the engine idle, an empty Icao skips the refresh and leaves the
                    // interval unchanged, so the timer tries again at its current rate.
                    if (!String.IsNullOrEmpty(globalsettings.Icao))
                    {
                        tmrWx.Interval = 600000;
                        // A new download object is made on every tick. GetLiveWeather is awaited
                        // before LoadLiveWeather, so the panel is loaded only after the download
                        // call has returned.
                        myDown = new functions.download();
                        _ = await myDown.GetLiveWeather();
                        _ = await ctlWeather.LoadLiveWeather();
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the favourites panel on each tick, but only while the serial key is not the
        /// empty string. The first tick raises the interval from 5000 ms to ten minutes.
        /// </summary>
        private async void TmrFavAirports_Tick(object sender, EventArgs e)
        {
            if (globalsettings.SerialKey != "")
            {
                tmrFavAirports.Interval = 600000;
                _ = await ctlFavAirports.LoadData();
            }
        }

        private void TmrExports_Tick(object sender, EventArgs e)
        {
            // Setting CurrentCulture to en-US makes number and date formatting on this thread use
            // a period as the decimal separator and US date order. Nearly every method here
            // repeats it because each thread keeps its own culture.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                if (globalsettings.EnableExports)
                {
                    // The timer is turned off before the worker starts, and only
                    // WrkExports_RunWorkerCompleted turns it on again. While EnableExports is
                    // false, the timer keeps ticking at its interval and each tick does nothing.
                    tmrExports.Enabled = false;
                    if (!wrkExports.IsBusy)
                    {
                        // RunWorkerAsync throws if the worker is busy. IsBusy is checked first,
                        // and any exception the call still raises is swallowed.
                        try { wrkExports.RunWorkerAsync(); } catch { }
                    }
                }
            }
            catch (Exception err)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("MainWindows.xaml", "TmrExports_Tick", err.ToString());
            }
        }

        private void WrkExports_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                // Runs after every DoWork, including one whose exception was caught inside DoWork,
                // and schedules the next export 900000 ms (15 minutes) later.
                tmrExports.Interval = 900000;
                tmrExports.Enabled = true;
            }
            catch (Exception err)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("MainWindows.xaml", "WrkExports_RunWorkerCompleted", err.ToString());
            }
        }

        private void WrkExports_DoWork(object sender, DoWorkEventArgs e)
        {
            // DoWork runs on a thread-pool thread with its own culture, so en-US is set again
            // here.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Errors are logged through errorhandling and not rethrown, so the worker ends
                // normally and the completion handler always reschedules.
                myDown = new functions.download();
                myDown.GetExportFile();
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "WrkExports_DoWork", err.ToString());
            }
        }

        //THIS MODULE WILL REBUILD THE DATABASE FROM SCRATCH
        private void DoNotUse()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Creates the database and then loads the airports, in the same order CloseSplash
                // uses on a first start. Each message box blocks until it is dismissed, and the
                // window closes after the second one.
                myDB = new database();
                myDB.CreateInitialDataBase();

                MessageBox.Show("Database Completed");

                myDB.LoadAirports();

                MessageBox.Show("Airports Completed");

                Close();
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "DoNotUse()", err.ToString());
            }
        }

        /// <summary>
        /// This copies the current settings into the engine and subscribes to its status events. It
        /// must run after a new valrovel instance is created and before StartWeatherEngine;
        /// otherwise the engine starts with default values and its early events go unheard.
        /// </summary>
        private void InitWeatherEngine()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Each option is copied from globalsettings once, when this method runs. In this
                // file, settings changed later reach the engine only through the next new
                // instance, which CtlWxStartup_GoOK creates after rereading the settings.
                myWx.EnableLiveWeather = globalsettings.EnableLiveWeather;
                myWx.EnableFPSImprovement = globalsettings.EnableFPSClouds;
                myWx.EnablePersistentWeatherLoad = globalsettings.EnablePresistentWeatherLoad;
                myWx.EnableWeatherPreset = globalsettings.EnableWeatherPreset;
                myWx.EnableInstantWeatherLoad = globalsettings.EnableImmediateWeatherLoad;
                myWx.EnableAerosol = globalsettings.EnableAerosol;
                myWx.WeatherPreset = globalsettings.WeatherPreset;
                myWx.WeatherUpdate = globalsettings.WeatherUpdate;
                myWx.CloudTransitionRate = globalsettings.CloudTransitionRate;
                myWx.SerialKey = globalsettings.SerialKey;
                // Startup snow is turned on whatever the settings hold.
                myWx.EnableStartupSnow = true;

                // Four of the handlers only write a status string to
                // globalsettings.WeatherEngineStatus. GoComplete also copies the engine's results
                // into wxdata or presetdata.
                myWx.GoActive += MyWx_GoActive;
                myWx.GoComplete += MyWx_GoComplete;
                myWx.GoInject += MyWx_GoInject;
                myWx.GoStart += MyWx_GoStart;
                myWx.GoWait += MyWx_GoWait;
            }
            catch (Exception err)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("MainWindows.xaml", "InitWeatherEngine()", err.ToString());
            }
        }

        private void InitSplash()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // The main window stays hidden until CloseSplash makes it visible, so only the
                // splash shows during start-up.
                this.Visibility = Visibility.Hidden;

                ctlSplash = new controls.splash();
                ctlSplash.Visibility = Visibility.Visible;
                ctlSplash.GoClose += CtlSplash_GoClose;
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitSplash", err.ToString());
            }
        }

        private void CtlSplash_GoClose(object sender, EventArgs e)
        {
            CloseSplash();
        }

        /// <summary>
        /// Runs the start-up sequence once the splash closes. It sizes the layout, creates the
        /// databases if needed, builds the panels and loads settings. It then uses the profile
        /// checks to decide whether the app runs, asks for registration, or shows an alert whose OK
        /// closes the window.
        /// </summary>
        private async void CloseSplash()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                // The splash is closed before this window becomes visible, so the two never show
                // together.
                ctlSplash.Close();
                this.Visibility = Visibility.Visible;

                // Example: a 768-pixel-high work area gives boxRes a height of 668 and keeps its
                // width. Any work area of 863 pixels or more gets the fixed 1152 by 863 layout.
                if (System.Windows.SystemParameters.WorkArea.Height < 863)
                {
                    boxRes.Height = System.Windows.SystemParameters.WorkArea.Height - 100;
                    this.WindowStartupLocation = WindowStartupLocation.Manual;
                }
                else
                {
                    boxRes.Height = 863;
                    boxRes.Width = 1152;
                }

                // On the first start the databases are created before the panels and the
                // settings read them.
                string sFolder = new folder().GetFolder();
                // Either file missing triggers the full build of both the database and the airport
                // list.
                if (!System.IO.File.Exists(sFolder + "\\norviro.db") || !System.IO.File.Exists(sFolder + "\\rexwxforce.db"))
                {
                    myDB = new database();
                    myDB.CreateInitialDataBase();
                    myDB.LoadAirports();
                }

                // The Reset calls run before the Init calls so every canvas starts empty.
                // InitFavAirports and InitWeatherByIcao are async void, so each returns at its
                // first await and this method continues before their panels are loaded.
                ResetAlerts();
                ResetSettings();
                ResetToolTips();
                ResetWeather();
                ResetWindows();
                InitHeader();
                InitWelcome();
                InitNavBar();
                InitFavAirports();
                InitWeatherByIcao();

                // Settings are read after the panels are built. By then InitWeatherByIcao has
                // already set live mode and called SetWeatherInjectionMode in the synchronous part
                // before its first await.
                mySet = new settings();
                mySet.GetSettings();

                myReg = new registry();
                myReg.SetTELRETIAPath();

                mySec = new security();
                // DemoVersion is read right after this await and chooses between the expired-test
                // alert and the profile checks.
                await mySec.CheckDemoVersion();
                if (!globalsettings.DemoVersion)
                {
                    mySec = new security();
                    // A local profile that fails is checked through ValidateDatabaseProfile, and
                    // one that passes is saved with SaveDatabaseProfile. LocalValidProfile is read
                    // again below, so its value after these calls decides between continuing and
                    // the registration dialog.
                    mySec.ValidateLocalProfile();
                    if (!globalsettings.LocalValidProfile)
                    {
                        mySec.ValidateDatabaseProfile();
                    }
                    else
                    {
                        mySec.SaveDatabaseProfile();
                    }

                    if (globalsettings.LocalValidProfile)
                    {
                        // The weather preset list is loaded before the server check, so it is
                        // present even when the server check fails.
                        _ = await mySet.SetWeatherPresetList();

                        // The branch below tests globalsettings.ServerValidProfile, not the
                        // returned bValidProfile.
                        bool bValidProfile = await mySec.ValidateServerProfile();
                        if (globalsettings.ServerValidProfile)
                        {
                            mySet = new settings();
                            // Only after the server accepts the profile does this path write the
                            // initial-startup settings, check for updates and enable the export
                            // timer. This is the only place in the file where the export timer is
                            // first enabled.
                            mySet.SetInitialStartup();

                            CheckUpdates();

                            tmrExports.Enabled = true;
                        }
                        else
                        {
                            // Both failure alerts hide Cancel and close the window on OK;
                            // ServerConnectionIssue only chooses which message is shown.
                            if (globalsettings.ServerConnectionIssue)
                            {
                                InitAlert();
                                ctlAlert.Title = "No Connection!";
                                ctlAlert.Direction = "Connection with our data servers failed. Please contact support.";
                                ctlAlert.ShowCancel = false;
                                ctlAlert.ShowOK = true;
                                ctlAlert.GoOK += CtlAlert_GoOKUserNotValid;
                            }
                            else
                            {
                                InitAlert();
                                ctlAlert.Title = "Registration - Not Valid!";
                                ctlAlert.Direction = "We were not able to validate your user profile. Please contact support.";
                                ctlAlert.ShowCancel = false;
                                ctlAlert.ShowOK = true;
                                ctlAlert.GoOK += CtlAlert_GoOKUserNotValid;
                            }
                        }
                    }
                    else
                    {
                        // Without a valid local profile the registration dialog opens. Its OK
                        // continues in CtlRegister_GoOk, and its Cancel closes the window.
                        InitRegister();
                    }
                }
                else
                {
                    // An expired test version gets an alert whose OK closes the window through
                    // CtlAlert_GoOKDemoVersion.
                    InitAlert();
                    ctlAlert.Title = "Test Version - Expired!";
                    ctlAlert.Direction = "This test version of the software has expired. Please contact support for additional assistance.";
                    ctlAlert.ShowCancel = false;
                    ctlAlert.ShowOK = true;
                    ctlAlert.GoOK += CtlAlert_GoOKDemoVersion;
                }
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "CloseSplash", err.ToString());
            }
        }

        private void CtlHeader_GoMin(Object sender, EventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void CtlHeader_GoClose(Object sender, EventArgs e)
        {
            // A backups object is constructed before the window closes; no method is called on it
            // here.
            myBack = new backups();

            this.Close();
        }

        private void CtlHeader_GoHelp(Object sender, EventArgs e)
        {
            // Starts the four-step tooltip tour at step one. ResetAlerts first clears any open
            // dialog and turns off the blur.
            ResetAlerts();
            InitToolTip1();
            ctlTooltip.Title = "Favorite Airports";
            ctlTooltip.Message = "Use the + button to search and add your favorite airports to track their weather conditions.";
            ctlTooltip.ShowBottomLeftCarot = false;
            ctlTooltip.ShowBottomRightCarot = false;
            ctlTooltip.ShowTopCarot = true;
            ctlTooltip.ShowNext = true;
        }

        private void CtlNavBar_GoSettings(Object sender, EventArgs e)
        {
            globalsettings.NavBar = "S";
            // The settings panel is rebuilt on every visit: SetSettingWindows removes the old one
            // through ResetSettings, and InitGenSettings adds a new one.
            SetSettingWindows();
            InitGenSettings();
        }

        private void CtlNavBar_GoLive(Object sender, EventArgs e)
        {
            // Switching to live mode: SetInjectionMode writes the flags, and InitWeatherByIcao
            // writes the same pair again before rebuilding the main weather panel.
            SetInjectionMode(true, false);

            SetWeatherWindows();
            InitWeatherByIcao();
        }

        private void CtlNavBar_GoDCWS(Object sender, EventArgs e)
        {
            // Switching to preset mode rebuilds the presets panel in the app canvas and then shows
            // an alert. OK and Cancel both just dismiss it, because InitAlert already wires Cancel
            // to CtlAlert_GoCancel.
            SetInjectionMode(false, true);

            SetDefaultWindows();
            InitDCWS();
            InitAlert();
            ctlAlert.Title = "Live Weather Disabled";
            ctlAlert.Direction = "You have enabled the Dynamic Weather Preset mode of Weather Force; therefore, you have disabled the live weather injection option. To receive live weather injection, you must enable the option within the Settings window.";
            ctlAlert.ShowOK = true;
            ctlAlert.ShowCancel = false;
            ctlAlert.GoOK += CtlAlert_GoCancel;
        }

        private void CtlNavBar_GoSearchWx(Object sender, EventArgs e)
        {
            InitSearchWx();
        }

        private void CtlNavBar_GoStart(Object sender, EventArgs e)
        {
            // ShowWxStartup doubles as the on/off state. True means the engine is idle, so the
            // click opens the start dialog; false means it runs, so the click stops it.
            // WeatherEngineOn is set before the user confirms, and CtlWxStartup_GoCancel clears it
            // again.
            if (globalsettings.ShowWxStartup)
            {
                globalsettings.ShowWxStartup = false;
                globalsettings.WeatherEngineOn = true;
                InitWxStartup();
            }
            else
            {
                globalsettings.ShowWxStartup = true;
                // Only live mode stops the timer. It goes back to 5000 ms and stays off until
                // InitWeatherByIcao or InitWeather enables it again.
                if (globalsettings.EnableLiveWeather)
                {
                    tmrWx.Interval = 5000;
                    tmrWx.Enabled = false;
                }
                globalsettings.WeatherEngineOn = false;
                globalsettings.WeatherEngineStatus = "On Standby";

                // myWx here is the instance created by CtlWxStartup_GoOK when synthesis was
                // started.
                myWx.EndWeatherEngine();
            }
        }

        private void CtlNavBar_GoAlert(Object sender, EventArgs e)
        {
            // Shown when the user tries to change mode while synthesis runs. The text names the
            // mode currently engaged, and OK only removes the alert.
            InitAlert();
            if (globalsettings.EnableLiveWeather)
            {
                ctlAlert.Title = "Weather Synthesis Engaged";
                ctlAlert.Direction = "Live weather synthesis is currently engaged. You cannot change weather modes until you stop the weather synthesis.";
                ctlAlert.ShowOK = true;
                ctlAlert.ShowCancel = false;
                ctlAlert.GoOK += CtlAlert_GoOKWxEngaged;
            }
            else
            {
                ctlAlert.Title = "Weather Synthesis Engaged";
                ctlAlert.Direction = "Dynamic Weather Preset weather synthesis is currently engaged. You cannot change weather modes until you stop the weather synthesis.";
                ctlAlert.ShowOK = true;
                ctlAlert.ShowCancel = false;
                ctlAlert.GoOK += CtlAlert_GoOKWxEngaged;
            }
        }

        private void CtlAlert_GoOKWxEngaged(Object sender, EventArgs e)
        {
            alert.Children.Remove(ctlAlert);
            ResetAlerts();
        }

        private void CtlWxStartup_GoCancel(Object sender, EventArgs e)
        {
            // Restores the idle state that CtlNavBar_GoStart changed, then reloads the navbar so
            // its controls match that state.
            globalsettings.SubNavBar = "SI";
            globalsettings.ShowWxStartup = true;
            globalsettings.WeatherEngineOn = false;

            ctlNavBar.LoadData();

            // ResetAlerts does not remove the start dialog, so it is taken out of the alert canvas
            // explicitly first.
            alert.Children.Remove(ctlWxStartup);
            ResetAlerts();
        }

        private void CtlWxStartup_GoOK(Object sender, EventArgs e)
        {
            alert.Children.Remove(ctlWxStartup);
            ResetAlerts();

            // Settings are reread and a new engine is created on every start, so changes made in
            // Settings since the last run take effect.
            mySet = new belrovex.functions.settings();
            mySet.GetSettings();

            myWx = new valrovel.valrovel();
            InitWeatherEngine();
            myWx.StartWeatherEngine();

            // WeatherEngineOn was already set by CtlNavBar_GoStart; here it is set once more after
            // the engine has been started.
            globalsettings.WeatherEngineOn = true;
            // Only live mode switches to the weather layout and restarts the timer at 1000 ms. The
            // first engine-data refresh then comes about a second later, and TmrWx_Tick moves the
            // interval to 30000 ms. In preset mode the timer keeps whatever state it had.
            if (globalsettings.EnableLiveWeather)
            {
                ResetWindows();
                SetWeatherWindows();
                InitWeather();

                tmrWx.Interval = 1000;
                tmrWx.Enabled = true;
            }
        }

        private void CtlSearchWx_GoView(Object sender, EventArgs e)
        {
            // ResetAlerts does not cover the search dialog, so it is removed here first.
            alert.Children.Remove(ctlSearchWx);
            ResetAlerts();

            // While the engine runs, the result opens as a popup over the blurred layout and the
            // main panel keeps showing engine data. Otherwise it goes into the wx canvas as a
            // separate control that ResetWeather, and so the next weather tick, removes.
            if (globalsettings.WeatherEngineOn)
            {
                InitWxPopup();
                ctlWxPopup.LoadWeatherByIcao();
            }
            else
            {
                ResetWeather();
                SetWeatherWindows();
                InitSearchWeather();
            }
        }

        private void CtlSearchWx_GoClose(Object sender, EventArgs e)
        {
            alert.Children.Remove(ctlSearchWx);
            ResetAlerts();
        }

        private void CtlWxPopup_GoClose(Object sender, EventArgs e)
        {
            alert.Children.Remove(ctlWxPopup);
            ResetAlerts();
        }

        private void CtlFavAirports_GoAdd(Object sender, EventArgs e)
        {
            InitAddFavAirports();
        }

        private void CtlFavAirports_GoWeather(Object sender, EventArgs e)
        {
            // Same choice as CtlSearchWx_GoView: a popup while the engine runs, otherwise a
            // separate favourite-airport view in the wx canvas.
            if (globalsettings.WeatherEngineOn)
            {
                InitWxPopup();
                ctlWxPopup.LoadFavoriteAirportWeather();
            }
            else
            {
                ResetWeather();
                SetWeatherWindows();
                InitFavAirportWx();
            }
        }

        private void CtlFavAirports_GoDelete(Object sender, EventArgs e)
        {
            // Delete and reset both ask first. Their OK handlers delete through airports and then
            // reload the favourites panel so it shows the change.
            InitAlert();
            ctlAlert.Title = "Are you sure?";
            ctlAlert.Direction = "Are you sure you want to delete this airport?";
            ctlAlert.OKText = "DELETE";
            ctlAlert.GoOK += CtlAlertFavAirportDelete_GoOK;
        }

        private void CtlFavAirports_GoReset(Object sender, EventArgs e)
        {
            InitAlert();
            ctlAlert.Title = "Are you sure?";
            ctlAlert.Direction = "Are you sure you want to delete all your favorite airports?";
            ctlAlert.OKText = "DELETE ALL";
            ctlAlert.GoOK += CtlAlert_GoOKDeleteAllAirports;
        }

        private async void CtlAlert_GoOKDeleteAllAirports(Object sender, EventArgs e)
        {
            // ResetAlerts runs before the awaits, so the dialog closes at once while the deletion
            // and reload finish.
            ResetAlerts();
            myAir = new airports();
            await myAir.SetDeleteAllAirports();
            await ctlFavAirports.LoadData();
        }

        private async void CtlAlertFavAirportDelete_GoOK(Object sender, EventArgs e)
        {
            ResetAlerts();
            myAir = new airports();
            await myAir.SetDeleteFavoriteAirport();
            await ctlFavAirports.LoadData();
        }

        private async void CtlAddFavAirports_GoOk(Object sender, EventArgs e)
        {
            ResetAlerts();
            // Reloading here shows the dialog's changes at once, without waiting for the next
            // ten-minute favourites tick.
            await ctlFavAirports.LoadData();
        }

        private void CtlGenSettings_GoUpdate(Object sender, EventArgs e)
        {
            InitUpdate();
        }

        private void CtlUpdate_GoDownload(Object sender, EventArgs e)
        {
            ResetAlerts();

            // DownloadUrl is handed to Process.Start, which opens it outside the app.
            System.Diagnostics.Process.Start(globalsettings.DownloadUrl);
        }

        /// <summary>
        /// Continues start-up after registration succeeds. It writes the initial-startup settings,
        /// rebuilds the favourites and main weather panels, loads the preset list and starts the
        /// tooltip tour. Unlike the validated path in CloseSplash, it does not call CheckUpdates or
        /// enable the export timer.
        /// </summary>
        private async void CtlRegister_GoOk(Object sender, EventArgs e)
        {
            ResetAlerts();
            mySet = new settings();
            mySet.SetInitialStartup();

            ResetWeather();
            InitFavAirports();
            InitWeatherByIcao();

            _ = await mySet.SetWeatherPresetList();

            // ResetAlerts runs again after the preset list has been awaited, so the layout is
            // unblurred and the alert canvas hidden when the tour begins.
            ResetAlerts();

            InitToolTip1();
            ctlTooltip.Title = "Favorite Airports";
            ctlTooltip.Message = "Use the + button to search and add your favorite airports to track their weather conditions.";
            ctlTooltip.ShowBottomLeftCarot = false;
            ctlTooltip.ShowBottomRightCarot = false;
            ctlTooltip.ShowTopCarot = true;
            ctlTooltip.ShowNext = true;
        }

        private void CtlRegister_GoCancel(Object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Each Next handler removes the current tooltip and hides its canvas before the next Init
        /// call replaces ctlTooltip. Once the field changes, the old control can no longer be
        /// reached for removal.
        /// </summary>
        private void CtlTooltip_GoNextToolTip1(Object sender, EventArgs e)
        {
            tooltip1.Children.Remove(ctlTooltip);
            tooltip1.Visibility = Visibility.Hidden;

            InitToolTip2();
            ctlTooltip.Title = "Navigation";
            ctlTooltip.Message = "Use the navigation buttons to navigate between live weather and the settings window.";
            ctlTooltip.ShowBottomLeftCarot = true;
            ctlTooltip.ShowBottomRightCarot = false;
            ctlTooltip.ShowTopCarot = false;
            ctlTooltip.ShowNext = true;
        }

        private void CtlTooltip_GoNextToolTip2(Object sender, EventArgs e)
        {
            tooltip2.Children.Remove(ctlTooltip);
            tooltip2.Visibility = Visibility.Hidden;

            InitToolTip3();
            ctlTooltip.Title = "Weather Engine Status";
            ctlTooltip.Message = "This indicates the status of the weather engine and its injection mode.";
            ctlTooltip.ShowBottomLeftCarot = false;
            ctlTooltip.ShowBottomRightCarot = false;
            ctlTooltip.ShowTopCarot = true;
            ctlTooltip.ShowNext = true;
        }

        private void CtlTooltip_GoNextToolTip3(Object sender, EventArgs e)
        {
            tooltip3.Children.Remove(ctlTooltip);
            tooltip3.Visibility = Visibility.Hidden;

            InitToolTip4();
            ctlTooltip.Title = "Start Weather Synthesis";
            ctlTooltip.Message = "Before starting, please make sure CLEAR SKIES is selected inside the simulator (located under FLIGHT CONDITIONS / WEATHER & TIME / PRESET). Once it is selected and you have entered your flight, click to engage the TELRETIA weather engine.";
            ctlTooltip.ShowBottomLeftCarot = false;
            ctlTooltip.ShowBottomRightCarot = true;
            ctlTooltip.ShowTopCarot = false;
            ctlTooltip.ShowNext = true;
        }

        private void CtlTooltip_GoNextToolTip4(Object sender, EventArgs e)
        {
            // The last step only hides the tour; no further tooltip is created.
            tooltip4.Children.Remove(ctlTooltip);
            tooltip4.Visibility = Visibility.Hidden;
        }

        private void CtlTooltip_GoClose(Object sender, EventArgs e)
        {
            // Close can come from any step, so all four canvases are cleared. Each removal has its
            // own try so a failure on one does not stop the rest.
            try { tooltip1.Children.Remove(ctlTooltip); tooltip1.Visibility = Visibility.Hidden; } catch { }
            try { tooltip2.Children.Remove(ctlTooltip); tooltip2.Visibility = Visibility.Hidden; } catch { }
            try { tooltip3.Children.Remove(ctlTooltip); tooltip3.Visibility = Visibility.Hidden; } catch { }
            try { tooltip4.Children.Remove(ctlTooltip); tooltip4.Visibility = Visibility.Hidden; } catch { }
        }

        private void CtlUpdate_GoCancel(Object sender, EventArgs e)
        {
            ResetAlerts();
        }

        private void CtlAddFavAirports_GoCancel(Object sender, EventArgs e)
        {
            ResetAlerts();
        }

        private void CtlAlert_GoCancel(Object sender, EventArgs e)
        {
            ResetAlerts();
        }

        private void CtlAlert_GoOKDemoVersion(Object sender, EventArgs e)
        {
            // Both closing OK handlers end the app, and they are wired only to alerts that hide
            // Cancel.
            Close();
        }

        private void CtlAlert_GoOKUserNotValid(Object sender, EventArgs e)
        {
            Close();
        }

        private void frmWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void frmWindow_Closed(object sender, EventArgs e)
        {
        }

        private void MyWx_GoWait(object sender, EventArgs e)
        {
            // The engine events only write status text, and the stored string does not always echo
            // the event name: GoWait stores "Injecting" and GoInject stores "Finalizing".
            globalsettings.WeatherEngineStatus = "Injecting";
        }

        private void MyWx_GoStart(object sender, EventArgs e)
        {
            globalsettings.WeatherEngineStatus = "Starting";
        }

        private void MyWx_GoInject(object sender, EventArgs e)
        {
            globalsettings.WeatherEngineStatus = "Finalizing";
        }

        /// <summary>
        /// When the engine reports completion, its data is copied field by field into this app's
        /// own models. Live and preset data replace separate static lists that TmrWx_Tick reads.
        /// </summary>
        private async void MyWx_GoComplete(object sender, EventArgs e)
        {
            globalsettings.WeatherEngineStatus = "Completed";

            if (globalsettings.EnableLiveWeather)
            {
                // The branch follows EnableLiveWeather at the moment of completion. In live mode
                // presetdata is left unchanged, and in preset mode wxdata keeps the last live
                // results.
                var results = myWx.LiveWeatherData;
                // Each completion fills a new list that then replaces wxdata, so earlier stations
                // do not pile up and a list that TmrWx_Tick is reading is never changed.
                List<_Weather> lstWx = new List<_Weather>();
                foreach (valrovel.models._Weather d in results)
                {
                    // TmrWx_Tick takes Icao from the last entry in the list.
                    lstWx.Add(new _Weather { Icao = d.Icao, Airport = d.Airport, Latitude = d.Latitude, Longitude = d.Longitude,
                        Dist = d.Dist, MetarDate = d.MetarDate, MetarTime = d.MetarTime, Press = d.Press, Metar = d.Metar,
                        Taf = d.Taf, Notes = d.Notes, WxType = d.WxType, Rate = d.Rate, CAPE = d.CAPE, LI = d.LI,
                        Cld0 = d.Cld0, CldCov0 = d.CldCov0, Cld1 = d.Cld1, CldCov1 = d.CldCov1, Cld2 = d.Cld2, CldCov2 = d.CldCov2,
                        Vis = d.Vis, Temp = d.Temp, Dew = d.Dew, WndDir = d.WndDir, WndSpd = d.WndSpd, WndGust = d.WndGust, VCTS = d.VCTS,
                        Upr1000 = d.Upr1000, Upr925 = d.Upr925, Upr850 = d.Upr850, Upr700 = d.Upr700, Upr500 = d.Upr500, Upr400 = d.Upr400,
                        Upr300 = d.Upr300, Upr250 = d.Upr250, Upr200 = d.Upr200, Upr150 = d.Upr150, Upr100 = d.Upr100, Snow = d.Snow
                    });
                }
                wxdata = lstWx;
            }
            else
            {
                var results = myWx.PresetWeatherData;
                List<_PresetWeather> lstPreset = new List<_PresetWeather>();
                foreach (valrovel.models._PresetWeather d in results)
                {
                    // TmrWx_Tick takes Icao from the last entry in the list.
                    lstPreset.Add(new _PresetWeather
                    {
                        Icao = d.Icao, Press = d.Press, Metar = d.Metar, Wxtype = d.Wxtype, Rate = d.Rate, Cld0 = d.Cld0, Cldcov0 = d.Cldcov0, 
                        Cld1 = d.Cld1, Cldcov1 = d.Cldcov1, Cld2 = d.Cld2, Cldcov2 = d.Cldcov2, Vis = d.Vis, Temp = d.Temp, Dew = d.Dew, 
                        WndDir = d.WndDir, WndSpd = d.WndSpd, WndGust = d.WndGust, Upr1000 = d.Upr1000, Upr925 = d.Upr925, Upr850 = d.Upr850, 
                        Upr700 = d.Upr700, Upr500 = d.Upr500, Upr400 = d.Upr400, Upr300 = d.Upr300, Upr250 = d.Upr250, Upr200 = d.Upr200, Upr150 = d.Upr150, 
                        Upr100 = d.Upr100, Presetdataid = d.Presetdataid, Presetid = d.Presetid, Presetcode = d.Presetcode, Presetstep = d.Presetstep, 
                        Presetseverity = d.Presetseverity
                    });
                }
                presetdata = lstPreset;
            }
        }

        private void MyWx_GoActive(object sender, EventArgs e)
        {
            globalsettings.WeatherEngineStatus = "Active";
        }

        private void InitHeader()
        {
            // Every Init method follows one pattern: create the control, zero its margin,
            // subscribe to its events, load its data and add it to its canvas. Any exception is
            // logged through errorhandling with a file and method name.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                ctlHeader = new controls.header();
                ctlHeader.Margin = new Thickness(0, 0, 0, 0);
                ctlHeader.GoClose += CtlHeader_GoClose;
                ctlHeader.GoMin += CtlHeader_GoMin;
                ctlHeader.GoHelp += CtlHeader_GoHelp;
                // The header canvas gets a new control on each call, and no Reset method removes
                // it.
                header.Children.Add(ctlHeader);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitHeader()", err.ToString());
            }
        }

        private void InitWelcome()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                ctlWelcome = new controls.welcome();
                ctlWelcome.Margin = new Thickness(0, 0, 0, 0);
                // loadData runs before the control is added, so the panel appears already filled.
                ctlWelcome.loadData();
                welcome.Children.Add(ctlWelcome);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitWelcome()", err.ToString());
            }
        }

        private async void InitFavAirports()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // The previous favourites panel is removed, so the canvas holds only one.
                favairports.Children.Remove(ctlFavAirports);
                ctlFavAirports = new controls.favairports();
                ctlFavAirports.Margin = new Thickness(0, 0, 0, 0);
                ctlFavAirports.GoAdd += CtlFavAirports_GoAdd;
                ctlFavAirports.GoDelete += CtlFavAirports_GoDelete;
                ctlFavAirports.GoWeather += CtlFavAirports_GoWeather;
                ctlFavAirports.GoReset += CtlFavAirports_GoReset;
                // LoadData is awaited before the panel is added. The timer is enabled only after a
                // successful load, because a failure jumps to the catch.
                _ = await ctlFavAirports.LoadData();
                favairports.Children.Add(ctlFavAirports);

                tmrFavAirports.Enabled = true;
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitFavAirports()", err.ToString());
            }
        }

        private async void InitWeatherByIcao()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Opening this panel always forces live mode and passes it to
                // SetWeatherInjectionMode, whatever mode was set before.
                globalsettings.EnableLiveWeather = true;
                globalsettings.EnableWeatherPreset = false;

                mySet = new functions.settings();
                mySet.SetWeatherInjectionMode();

                // The previous main weather panel is removed, so the wx canvas holds only one.
                wx.Children.Remove(ctlWeather);
                ctlWeather = new controls.weather();
                ctlWeather.Margin = new Thickness(0, 0, 0, 0);
                _ = await ctlWeather.LoadWeatherByIcao();
                wx.Children.Add(ctlWeather);

                // The weather timer is enabled only after the panel has loaded, so the first tick
                // never finds a half-built panel.
                tmrWx.Enabled = true;
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitWeatherByIcao()", err.ToString());
            }
        }

        /// <summary>
        /// Works like InitWeatherByIcao but fills the panel with LoadLiveWeather. CtlWxStartup_GoOK
        /// calls it when synthesis starts in live mode.
        /// </summary>
        private async void InitWeather()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                globalsettings.EnableLiveWeather = true;
                globalsettings.EnableWeatherPreset = false;

                mySet = new functions.settings();
                mySet.SetWeatherInjectionMode();

                // The previous main weather panel is removed, so the wx canvas holds only one.
                wx.Children.Remove(ctlWeather);
                ctlWeather = new controls.weather();
                ctlWeather.Margin = new Thickness(0, 0, 0, 0);
                _ = await ctlWeather.LoadLiveWeather();
                wx.Children.Add(ctlWeather);

                tmrWx.Enabled = true;
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitWeather()", err.ToString());
            }
        }

        private void InitFavAirportWx()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // A new view is created on each call. The previous one is expected to be gone
                // already, because callers run ResetWeather before this.
                ctlFavAirportWeather = new controls.weather();
                ctlFavAirportWeather.Margin = new Thickness(0, 0, 0, 0);
                ctlFavAirportWeather.LoadFavoriteAirportWeather();
                wx.Children.Add(ctlFavAirportWeather);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitFavAirportWx()", err.ToString());
            }
        }

        private async void InitSearchWeather()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Like the favourite-airport view, this control sits beside the main panel in the
                // wx canvas until ResetWeather removes it.
                ctlSearchWeather = new controls.weather();
                ctlSearchWeather.Margin = new Thickness(0, 0, 0, 0);
                _ = await ctlSearchWeather.LoadWeatherByIcao();
                wx.Children.Add(ctlSearchWeather);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitFavAirportWx()", err.ToString());
            }
        }

        private void InitWxPopup()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // SetBlurOn followed by showing the alert canvas is how every dialog opens, and
                // ResetAlerts undoes both. The caller loads the popup's content after this
                // returns.
                SetBlurOn();
                alert.Visibility = Visibility.Visible;

                ctlWxPopup = new controls.weatherpopup();
                ctlWxPopup.Margin = new Thickness(0, 0, 0, 0);
                ctlWxPopup.GoClose += CtlWxPopup_GoClose;
                alert.Children.Add(ctlWxPopup);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitFavAirportWx()", err.ToString());
            }
        }

        private void InitDCWS()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Opening the presets panel forces preset mode, the mirror of InitWeatherByIcao.
                globalsettings.EnableLiveWeather = false;
                globalsettings.EnableWeatherPreset = true;

                mySet = new belrovex.functions.settings();
                mySet.SetWeatherInjectionMode();

                ctlPresets = new controls.presets();
                ctlPresets.Margin = new Thickness(0, 0, 0, 0);
                ctlPresets.LoadData();
                // The presets panel goes into the app canvas, which SetDefaultWindows shows and
                // ResetWindows clears.
                app.Children.Add(ctlPresets);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindows.xaml", "InitDCWS()", err.ToString());
            }
        }

        private void InitGenSettings()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                ctlGenSettings = new controls.settingsgeneral();
                ctlGenSettings.Margin = new Thickness(0, 0, 0, 0);
                // Wiring GoUpdate here is the manual route to the update dialog; the automatic
                // route is CheckUpdates.
                ctlGenSettings.GoUpdate += CtlGenSettings_GoUpdate;
                ctlGenSettings.LoadData();
                settings.Children.Add(ctlGenSettings);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitGenSettings()", err.ToString());
            }
        }

        private void InitNavBar()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                ctlNavBar = new controls.navbar();
                ctlNavBar.Margin = new Thickness(0, 0, 0, 0);
                ctlNavBar.GoLive += CtlNavBar_GoLive;
                ctlNavBar.GoSettings += CtlNavBar_GoSettings;
                ctlNavBar.GoSearchWx += CtlNavBar_GoSearchWx;
                ctlNavBar.GoStart += CtlNavBar_GoStart;
                ctlNavBar.GoDCWS += CtlNavBar_GoDCWS;
                ctlNavBar.GoAlert += CtlNavBar_GoAlert;
                // LoadData runs after all six handlers are attached, and CtlWxStartup_GoCancel
                // calls it again to refresh the navbar's state.
                ctlNavBar.LoadData();
                navbar.Children.Add(ctlNavBar);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitNavBar()", err.ToString());
            }
        }

        private void InitAddFavAirports()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                SetBlurOn();
                alert.Visibility = Visibility.Visible;

                ctlAddFavAirports = new controls.addfavairports();
                ctlAddFavAirports.Margin = new Thickness(0, 0, 0, 0);
                // Cancel just closes the dialog, while OK also reloads the favourites panel.
                ctlAddFavAirports.GoCancel += CtlAddFavAirports_GoCancel;
                ctlAddFavAirports.GoOk += CtlAddFavAirports_GoOk;
                alert.Children.Add(ctlAddFavAirports);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitAddFavAirports()", err.ToString());
            }
        }

        private void InitSearchWx()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                SetBlurOn();
                alert.Visibility = Visibility.Visible;

                ctlSearchWx = new controls.searchwx();
                ctlSearchWx.Margin = new Thickness(0, 0, 0, 0);
                ctlSearchWx.GoClose += CtlSearchWx_GoClose;
                ctlSearchWx.GoView += CtlSearchWx_GoView;
                // LoadData fills the search dialog before it is added, and GoView hands the chosen
                // station to the weather views.
                ctlSearchWx.LoadData();
                alert.Children.Add(ctlSearchWx);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitSearchWx()", err.ToString());
            }
        }

        private async void InitUpdate()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                SetBlurOn();
                alert.Visibility = Visibility.Visible;

                myUpdate = new functions.updates();
                ctlUpdate = new controls.update();
                ctlUpdate.Margin = new Thickness(0, 0, 0, 0);
                ctlUpdate.GoCancel += CtlUpdate_GoCancel;
                ctlUpdate.GoDownload += CtlUpdate_GoDownload;
                // The update check is awaited before the dialog is added. The blur and the empty
                // alert canvas appear first, and the dialog follows once GetAppUpdate returns.
                ctlUpdate.UpdateAvailable = await myUpdate.GetAppUpdate();
                ctlUpdate.LoadData();
                alert.Children.Add(ctlUpdate);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitUpdate()", err.ToString());
            }
        }

        private void InitRegister()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                SetBlurOn();
                alert.Visibility = Visibility.Visible;

                // Registration is the only dialog whose Cancel closes the whole window instead of
                // dismissing it.
                ctlRegister = new controls.register();
                ctlRegister.Margin = new Thickness(0, 0, 0, 0);
                ctlRegister.GoCancel += CtlRegister_GoCancel;
                ctlRegister.GoOk += CtlRegister_GoOk;
                alert.Children.Add(ctlRegister);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitRegister()", err.ToString());
            }
        }

        private void InitToolTip1()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Tooltips do not blur the layout. Each step uses its own canvas, tooltip1 to
                // tooltip4.
                tooltip1.Visibility = Visibility.Visible;

                ctlTooltip = new controls.toolhelp();
                ctlTooltip.Margin = new Thickness(0, 0, 0, 0);
                ctlTooltip.GoClose += CtlTooltip_GoClose;
                ctlTooltip.GoNext += CtlTooltip_GoNextToolTip1;
                tooltip1.Children.Add(ctlTooltip);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitToolTip1()", err.ToString());
            }
        }

        private void InitToolTip2()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                tooltip2.Visibility = Visibility.Visible;

                ctlTooltip = new controls.toolhelp();
                ctlTooltip.Margin = new Thickness(0, 0, 0, 0);
                ctlTooltip.GoClose += CtlTooltip_GoClose;
                ctlTooltip.GoNext += CtlTooltip_GoNextToolTip2;
                tooltip2.Children.Add(ctlTooltip);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitToolTip2()", err.ToString());
            }
        }

        private void InitToolTip3()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                tooltip3.Visibility = Visibility.Visible;

                ctlTooltip = new controls.toolhelp();
                ctlTooltip.Margin = new Thickness(0, 0, 0, 0);
                ctlTooltip.GoClose += CtlTooltip_GoClose;
                ctlTooltip.GoNext += CtlTooltip_GoNextToolTip3;
                tooltip3.Children.Add(ctlTooltip);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitToolTip3()", err.ToString());
            }
        }

        private void InitToolTip4()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                tooltip4.Visibility = Visibility.Visible;

                ctlTooltip = new controls.toolhelp();
                ctlTooltip.Margin = new Thickness(0, 0, 0, 0);
                ctlTooltip.GoClose += CtlTooltip_GoClose;
                ctlTooltip.GoNext += CtlTooltip_GoNextToolTip4;
                tooltip4.Children.Add(ctlTooltip);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml", "InitToolTip4()", err.ToString());
            }
        }

        private void InitAlert()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                SetBlurOn();
                alert.Visibility = Visibility.Visible;

                // A new alert is created on every call and replaces the field. Callers set the
                // title, text, buttons and OK handler after this returns, while Cancel is always
                // wired to CtlAlert_GoCancel here.
                ctlAlert = new controls.alert();
                ctlAlert.Margin = new Thickness(0, 0, 0, 0);
                ctlAlert.GoCancel += CtlAlert_GoCancel;
                alert.Children.Add(ctlAlert);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("", "", err.ToString());
            }
        }

        private void InitWxStartup()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                SetBlurOn();
                alert.Visibility = Visibility.Visible;

                // The start dialog is removed by its own OK and Cancel handlers, not by
                // ResetAlerts.
                ctlWxStartup = new controls.wxstartup();
                ctlWxStartup.Margin = new Thickness(0, 0, 0, 0);
                ctlWxStartup.GoOK += CtlWxStartup_GoOK;
                ctlWxStartup.GoCancel += CtlWxStartup_GoCancel;
                alert.Children.Add(ctlWxStartup);
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("", "", err.ToString());
            }
        }

        private void SetDefaultWindows()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            // The three Set*Windows methods each pick a layout. The header and navbar stay visible
            // in all of them; each shows one main canvas (app, settings or wx) and hides the alert
            // and all tooltip canvases, which drops any open dialog or tooltip.
            ResetWindows();
            app.Visibility = Visibility.Visible;
            header.Visibility = Visibility.Visible;
            welcome.Visibility = Visibility.Visible;
            favairports.Visibility = Visibility.Visible;
            navbar.Visibility = Visibility.Visible;
            ResetAlerts();
            ResetToolTips();
            
            wx.Visibility = Visibility.Hidden;
            settings.Visibility = Visibility.Hidden;
            alert.Visibility = Visibility.Hidden;
            tooltip1.Visibility = Visibility.Hidden;
            tooltip2.Visibility = Visibility.Hidden;
            tooltip3.Visibility = Visibility.Hidden;
            tooltip4.Visibility = Visibility.Hidden;
        }

        private void SetSettingWindows()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            ResetSettings();
            settings.Visibility = Visibility.Visible;
            header.Visibility = Visibility.Visible;
            navbar.Visibility = Visibility.Visible;
            ResetAlerts();
            ResetToolTips();

            // The settings layout also hides the welcome and favourites canvases, which the other
            // two layouts keep visible.
            app.Visibility = Visibility.Hidden;
            wx.Visibility = Visibility.Hidden;
            welcome.Visibility = Visibility.Hidden;
            favairports.Visibility = Visibility.Hidden;
            alert.Visibility = Visibility.Hidden;
            tooltip1.Visibility = Visibility.Hidden;
            tooltip2.Visibility = Visibility.Hidden;
            tooltip3.Visibility = Visibility.Hidden;
            tooltip4.Visibility = Visibility.Hidden;
        }

        private void SetWeatherWindows()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            // ResetWeather first removes any search or favourite view, so the wx canvas shows only
            // the main panel until a caller adds one back.
            ResetWeather();
            wx.Visibility = Visibility.Visible;
            header.Visibility = Visibility.Visible;
            welcome.Visibility = Visibility.Visible;
            favairports.Visibility = Visibility.Visible;
            navbar.Visibility = Visibility.Visible;
            ResetAlerts();
            ResetToolTips();

            app.Visibility = Visibility.Hidden;
            settings.Visibility = Visibility.Hidden;
            alert.Visibility = Visibility.Hidden;
            tooltip1.Visibility = Visibility.Hidden;
            tooltip2.Visibility = Visibility.Hidden;
            tooltip3.Visibility = Visibility.Hidden;
            tooltip4.Visibility = Visibility.Hidden;
        }

        private void ResetWindows()
        {
            // Each Reset method removes the known child controls from its canvas and swallows any
            // exception from each removal, so it can be called whether or not each control was
            // ever created or shown.
            try
            {
                // ctlWeather is added to the wx canvas elsewhere; this removal from app does not
                // touch that copy.
                app.Children.Remove(ctlWeather);
            }
            catch { }

            try
            {
                app.Children.Remove(ctlPresets);
            }
            catch { }
        }

        private void ResetWeather()
        {
            try
            {
                wx.Children.Remove(ctlSearchWeather);
            }
            catch { }

            try
            {
                wx.Children.Remove(ctlFavAirportWeather);
            }
            catch { }
        }

        private void ResetSettings()
        {
            try
            {
                // Only the general settings control is cleared, since it is the only child this
                // file adds to the settings canvas.
                settings.Children.Remove(ctlGenSettings);
            }
            catch { }
        }

        private void ResetAlerts()
        {
            // Besides clearing dialogs, this turns off the blur and hides the alert canvas. The
            // search and start dialogs are not in this list, so their handlers remove them first.
            SetBlurOff();
            alert.Visibility = Visibility.Hidden;

            try
            {
                alert.Children.Remove(ctlAlert);
            }
            catch { }

            try
            {
                alert.Children.Remove(ctlAddFavAirports);
            }
            catch { }

            try
            {
                alert.Children.Remove(ctlUpdate);
            }
            catch { }

            try
            {
                alert.Children.Remove(ctlRegister);
            }
            catch { }

            try
            {
                alert.Children.Remove(ctlWxPopup);
            }
            catch { }
        }

        private void ResetToolTips()
        {
            try
            {
                // The same ctlTooltip is tried in all four canvases because which one holds it
                // depends on the tour step.
                tooltip1.Children.Remove(ctlTooltip);
            }
            catch { }

            try
            {
                tooltip2.Children.Remove(ctlTooltip);
            }
            catch { }

            try
            {
                tooltip3.Children.Remove(ctlTooltip);
            }
            catch { }

            try
            {
                tooltip4.Children.Remove(ctlTooltip);
            }
            catch { }
        }

        /// <summary>
        /// The alert and tooltip canvases are left out so the dialog or tooltip stays sharp and
        /// usable over the blurred panels, which BlurBackgroundOn also disables.
        /// </summary>
        private void SetBlurOn()
        {
            // A new animations object is made on each call; the blur is applied per canvas, and
            // SetBlurOff reverses it on the same seven.
            myAnim = new animations();
            myAnim.BlurBackgroundOn(app);
            myAnim.BlurBackgroundOn(wx);
            myAnim.BlurBackgroundOn(welcome);
            myAnim.BlurBackgroundOn(favairports);
            myAnim.BlurBackgroundOn(settings);
            myAnim.BlurBackgroundOn(navbar);
            myAnim.BlurBackgroundOn(header);
        }

        private void SetBlurOff()
        {
            // ResetAlerts calls this every time a dialog closes, so the blur never outlasts the
            // dialog that turned it on.
            myAnim = new animations();
            myAnim.BlurBackgroundOff(app);
            myAnim.BlurBackgroundOff(wx);
            myAnim.BlurBackgroundOff(welcome);
            myAnim.BlurBackgroundOff(favairports);
            myAnim.BlurBackgroundOff(settings);
            myAnim.BlurBackgroundOff(navbar);
            myAnim.BlurBackgroundOff(header);
        }

        private async void CheckUpdates()
        {
            // The update dialog opens only when auto-updates are on and GetAppUpdate reports an
            // update. InitUpdate then runs the check again for the dialog's content.
            if (globalsettings.EnableAutoUpdates)
            {
                myUpdate = new belrovex.functions.updates();
                bool bUpdate = await myUpdate.GetAppUpdate();

                if (bUpdate)
                {
                    InitUpdate();
                }
            }
        }

        private async Task<bool> GetLiveWeatherUpdate()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // Resets the weather timer to 5000 ms and, in live mode, downloads live weather.
                // The method returns true whether or not the download failed, because errors are
                // only logged.
                tmrWx.Interval = 5000;

                if (globalsettings.EnableLiveWeather)
                {
                    myDown = new belrovex.functions.download();
                    _ = await myDown.GetLiveWeather();
                }
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml.cs", "GetLiveWeatherUpdate()", err.ToString());
            }

            return true;
        }

        private void SetInjectionMode(bool bLive, bool bPreset)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            try
            {
                // The two flags are written as a pair: (true, false) for live and (false, true)
                // for presets in this file. SetWeatherInjectionMode is called afterwards so it
                // sees the new values.
                globalsettings.EnableLiveWeather = bLive;
                globalsettings.EnableWeatherPreset = bPreset;

                mySet = new functions.settings();
                mySet.SetWeatherInjectionMode();
            }
            catch (Exception err)
            {
                myErr = new functions.errorhandling();
                myErr.ErrorHandling("MainWindow.xaml.cs", "SetInjectionMode()", err.ToString());
            }
        }
    }
}
