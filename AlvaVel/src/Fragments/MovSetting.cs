/*
 * Provides a settings screen for recording movement data into a local SQLite file, Moving.db, and
 * for turning recorded peaks into new sensor thresholds. Setup in OnActivityCreated runs only when
 * the static UserCall flag was set beforehand. It loads stored settings through utilitys, calls
 * SetToggle to show the recording switch and record count, then wires the buttons. The read button
 * draws charts built by Data, counts the MovingDBB rows that exceed two sets of thresholds and
 * shows the result. The apply button then stores the static peak values as the new thresholds.
 * Settings are kept as strings in which any value containing "1" means on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.PM;

using AlvaVel.Helpers;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AlvaVel.BackHelpers;
using AlvaVel.Common;
using SQLite;
using Microcharts;

namespace AlvaVel.Fragments
{
    /// <summary>
    /// View fields are filled only inside the UserCall branch of OnActivityCreated, and SetToggle
    /// and every click handler use them. Calling those members before that setup has run would
    /// reach null views.
    /// </summary>
    public class MovSetting : AndroidX.Fragment.App.Fragment
    {
        private Context appcontext;

        private EditText tDB;

        private Switch tglbtn;
        private Switch tglbtnSetting;

        private Button tbDelbtn;
        private Button tbread;

        private Button refreshDB;

        private Switch tglTracking;

        private Switch tglspeack;
        private TextView Text8;
        private TextView Text6;

        private Switch tglAS;
        private Switch tglRotate;

        private TextView textViewAS;

        private Switch AutoUpdate;

        private ImageView btnEsetup;

        /// <summary>
        /// Backing fields for the static Max/Peak properties below. They start empty and are shared
        /// by every MovSetting instance, so values written by other code persist across fragment
        /// instances.
        /// </summary>
        private static string v_MaxWinkel = "";
        private static string v_PeakWinkel = "";
        private static string v_MaxGKraft = "";
        private static string v_PeakGKraft = "";
        private static string v_PeakBeschleunigung = "";
        private static string v_MaxBeschleunigung = "";
        /// <summary>
        /// The read handler parses these after turning commas into dots, so "12,5" and "12.5" both
        /// read as 12.5. They must hold numbers by the time it runs, since Java's Float.parseFloat
        /// rejects other text. MaxWinkel is parsed only when the gyroscope setting is on.
        /// </summary>
        public static string MaxWinkel { get => v_MaxWinkel; set => v_MaxWinkel = value; }
        public static string PeakWinkel { get => v_PeakWinkel; set => v_PeakWinkel = value; }
        public static string MaxGKraft { get => v_MaxGKraft; set => v_MaxGKraft = value; }
        public static string PeakGKraft { get => v_PeakGKraft; set => v_PeakGKraft = value; }
        public static string PeakBeschleunigung { get => v_PeakBeschleunigung; set => v_PeakBeschleunigung = value; }
        public static string MaxBeschleunigung { get => v_MaxBeschleunigung; set => v_MaxBeschleunigung = value; }


        Android.App.AlertDialog dialog;

        Android.App.AlertDialog.Builder dialogBuilder;

        ProgressBar Progressbar;

        TextView textBeschl;
        TextView textGKraft;
        TextView textWinkel;
        TextView textAuswertung;
        TextView textResult;

        Button tbapply;


        private List<BackHelpers.MovingDBB> MovingDBOutput;

        Switch tglLT;
        TextView LTText;

        RadioButton LCS;
        RadioButton GFS;
        RadioButton SS;
        RadioButton SJ;
        RadioButton SBS;
        RadioButton BTF;

        ImageButton btnLCS;
        ImageButton btnGFS;
        ImageButton btnSS;
        ImageButton btnSJ;
        ImageButton btnSBS;
        ImageButton btnWP;
        ImageButton btnTM;
        /// <summary>
        /// One-shot flag that gates all setup in OnActivityCreated. The caller must set it to true
        /// before the fragment's activity is created, and it is cleared as soon as setup starts.
        /// </summary>
        static bool v_UserCall = false;
        public static bool UserCall { get => v_UserCall; set => v_UserCall = value; }
        private bool AllowFineLocation = false;
        private bool SpeachOn = false;
        private bool Lizenz = false;
        private bool GeoLizenz = false;
        public bool DebugSwitch = false;
        private bool tglLCS = false;
        private bool tglGFS = false;
        private bool tglSS = false;
        private bool tglSJ = false;
        private bool tglSBS = false;
        private bool tglBTF = false;

        private string LCSTick = "";
        private string GFSTick = "";
        private string SSTick = "";
        private string SJTick = "";
        private string SBSTick = "";
        private string WebJobTick = "";
        private string WebToastTick = "";

        private double LCSMinutes = 0;
        private double GFSMinutes = 0;
        private double SJMinutes = 0;
        private double SSMinutes = 0;
        private double SBSMinutes = 0;
        private double WPMinutes = 0;
        private double TMMinutes = 0;

        /// <summary>
        /// Round-tripped through the saved-state bundle under the key "current_choice".
        /// </summary>
        double _currentCheckPosition = 0;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Written here so OnActivityCreated can read it back under the same key.
            outState.PutDouble("current_choice", _currentCheckPosition);
        }
        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);

        }




        /// <summary>
        /// Creates the fragment with an empty Arguments bundle; the shown code reads no arguments
        /// from it.
        /// </summary>
        public static MovSetting NewInstance()
        {
            var movingsetting = new MovSetting { Arguments = new Bundle() };
            return movingsetting;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Inflated with no parent, so the view is not attached here. OnActivityCreated later
            // reaches it through the View property.
            var view = inflater.Inflate(Resource.Layout.movsettinglayout, null);
            return view;
        }

        /// <summary>
        /// Being async void, this returns to the lifecycle at the first await. The click handlers
        /// are attached only after the stored settings have been loaded, so taps made earlier do
        /// nothing.
        /// </summary>
        public override async void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Clearing the flag first means a later OnActivityCreated, for example after the
            // fragment is recreated, skips setup unless the caller sets UserCall again.
            if (UserCall)
            {
                UserCall = false;

                if (savedInstanceState != null)
                {
                    _currentCheckPosition = savedInstanceState.GetDouble("current_choice", 0);
                }



                utilitys _utility = new utilitys();

                appcontext = Activity.ApplicationContext;

                tglbtnSetting = View.FindViewById<Switch>(Resource.Id.movsensorsave);

                tbDelbtn = View.FindViewById<Button>(Resource.Id.movdeletedbbtn);

                tbread = View.FindViewById<Button>(Resource.Id.movreaddbbtn);

                Text8 = View.FindViewById<TextView>(Resource.Id.movText8);

                Text6 = View.FindViewById<TextView>(Resource.Id.movText6);

                textViewAS = View.FindViewById<TextView>(Resource.Id.textViewAS);

                textBeschl = View.FindViewById<TextView>(Resource.Id.movTextViewBeschl);
                textGKraft = View.FindViewById<TextView>(Resource.Id.movTextViewGKraft);
                textWinkel = View.FindViewById<TextView>(Resource.Id.movTextViewWinkel);
                textAuswertung = View.FindViewById<TextView>(Resource.Id.movTextViewAuswertung);

                textResult = View.FindViewById<TextView>(Resource.Id.movTextViewResult);

                tbapply = View.FindViewById<Button>(Resource.Id.movApplybtn);

                Microcharts.Droid.ChartView chartView0 = View.FindViewById<Microcharts.Droid.ChartView>(Resource.Id.chart0view);
                Microcharts.Droid.ChartView chartView1 = View.FindViewById<Microcharts.Droid.ChartView>(Resource.Id.chart1view);
                Microcharts.Droid.ChartView chartView2 = View.FindViewById<Microcharts.Droid.ChartView>(Resource.Id.chart2view);


                // The read button starts disabled, and SetToggle enables it only when Moving.db
                // holds at least one record.
                tbread.Enabled = false;
                chartView0.Visibility = ViewStates.Gone;
                chartView1.Visibility = ViewStates.Gone;
                chartView2.Visibility = ViewStates.Gone;
                textBeschl.Visibility = ViewStates.Gone;
                textGKraft.Visibility = ViewStates.Gone;
                textWinkel.Visibility = ViewStates.Gone;

                textAuswertung.Visibility = ViewStates.Gone;
                textResult.Visibility = ViewStates.Gone;
                tbapply.Visibility = ViewStates.Gone;

                Progressbar = View.FindViewById<ProgressBar>(Resource.Id.movprogressBarDB);
                // Invisible rather than Gone, so the bar keeps its layout space while hidden.
                Progressbar.Visibility = ViewStates.Invisible;



                // GetSettings
                string SpeachOnTmp = await _utility.Vretrieveset("SpeachOn");
                // Null means the setting was never stored. Speech then defaults to on and "1" is
                // saved for next time.
                if (SpeachOnTmp != null)
                {
                    if (SpeachOnTmp.Contains("1")) SpeachOn = true;
                }
                else
                {
                    await _utility.Vsaveset("SpeachOn", "1");
                    SpeachOn = true;
                }

                // Lizenz and GeoLizenz stay false unless the stored value contains "1"; a missing
                // value is not written back.
                string LizenzStatus = await _utility.Vretrieveset("LizenzStatus");
                if (LizenzStatus != null)
                {
                    if (LizenzStatus.ToString().Contains("1")) Lizenz = true;
                }

                // Get Geolicense

                string GeoLicense = await _utility.Vretrieveset("GeoLicenseAktiv");
                if (GeoLicense != null)
                {
                    if (GeoLicense.Contains("1")) GeoLizenz = true;
                }

                string DebugSwitchTmp = await _utility.Vretrieveset("DebugSwitch");

                // Not awaited: SetToggle runs up to its first await and finishes in the background
                // while the handlers below are attached.
                SetToggle();

                // Click fires only on user taps, so SetToggle setting Checked in code does not
                // save the setting again. By the time Click fires, Checked already holds the new
                // state.
                tglbtnSetting.Click += (o, e) =>
                {
                    if (tglbtnSetting.Checked)
                    {
                        SaveGToggleOn();
                    }
                    else
                    {
                        SaveGToggleOff();
                    }
                };

                // Shows the charts for the recorded session, counts the qualifying rows against
                // two threshold sets and offers the apply button.
                tbread.Click += async (o, e) =>
                {

                    Progressbar.Visibility = ViewStates.Visible;
                    // Both buttons stay disabled while this runs. The delete button comes back at
                    // the end, and the read button comes back once the charts are drawn.
                    tbDelbtn.Enabled = false;
                    tbread.Enabled = false;

                    utilitys _Utils = new utilitys();
                    CharConverters _Convert = new CharConverters();
                    double Accelermin = 0.0;
                    double Magnetmin = 0.0;
                    double GyroMinrad = 0.0;
                    int MessureCount = 0;
                    int MessureCountS = 0;
                    Resources res = Resources;

                    bool GyroScopeSensorState = false;
                    string GyroScopeSensorStateTemp = await _Utils.Vretrieveset("GyroScopeSensorState");
                    if (GyroScopeSensorStateTemp != null)
                    {
                        if (GyroScopeSensorStateTemp.Contains("1")) GyroScopeSensorState = true;
                    }

                    // On the first run a missing threshold is saved as "1" for later, but the
                    // local value stays 0.0 for this pass.
                    string Accelerm = await _Utils.Vretrieveset("SensorAccelermin");
                    if (Accelerm != null)
                    {
                        Accelermin = _Convert.ConvertToDouble(Accelerm.ToString());
                    }
                    else
                    {
                        await _Utils.Vsaveset("SensorAccelermin", "1");
                    }
                    string Magnet = await _Utils.Vretrieveset("SensorMagnetmin");
                    if (Magnet != null)
                    {
                        Magnetmin = _Convert.ConvertToDouble(Magnet.ToString());
                    }
                    else
                    {
                        await _Utils.Vsaveset("SensorMagnetmin", "1");
                    }
                    string Gyromin = await _Utils.Vretrieveset("GyroMinrad");
                    if (Gyromin != null)
                    {
                        GyroMinrad = _Convert.ConvertToDouble(Gyromin.ToString());
                    }
                    else
                    {
                        // A missing GyroMinrad is stored as 0.0 formatted as a string, which is
                        // "0".
                        await _Utils.Vsaveset("GyroMinrad", GyroMinrad.ToString());
                    }

                    // The three thresholds are copied to Data before any chart is requested from
                    // it below.
                    Data.Accelermin = Accelermin;
                    Data.Magnetmin = Magnetmin;
                    Data.GyroMinrad = GyroMinrad;

                    await Task.Delay(1000);


                    utilitys _util = new utilitys();
                    bool SensorState = false;
                    string SensorStateTemp = await _util.Vretrieveset("SensorState");
                    if (SensorStateTemp != null)
                    {
                        if (SensorStateTemp.Contains("1")) SensorState = true;
                    }

                    // Charts appear only when the stored SensorState contains "1". Each chart
                    // method returns a collection, and element [1] of it is shown.
                    if (SensorState == true)
                    {
                        var charts = Data.ChartMooveSpeed();
                        chartView0.Visibility = ViewStates.Visible;
                        chartView0.Chart = charts[1];
                        // Builds the label from resource strings plus the static
                        // PeakBeschleunigung and MaxBeschleunigung, which must already be set by
                        // this point.
                        var peak = Resources.GetString(Resource.String.Peak) + " " + PeakBeschleunigung + Resources.GetString(Resource.String.bei) + " " + MaxBeschleunigung + Resources.GetString(Resource.String.kmh);
                        textBeschl.Text = peak;
                        textBeschl.Visibility = ViewStates.Visible;
                        await Task.Delay(1000);

                        var charts1 = Data.ChartBeschleunigung();
                        chartView1.Visibility = ViewStates.Visible;
                        chartView1.Chart = charts1[1];
                        var gkraft = Resources.GetString(Resource.String.Peak) + PeakGKraft + Resources.GetString(Resource.String.imWert) + MaxGKraft + Resources.GetString(Resource.String.MilliG);
                        textGKraft.Text = gkraft;
                        textGKraft.Visibility = ViewStates.Visible;

                        bool GyroScopeSensorStateF = false;
                        string GyroScopeSensorStateTempF = await _util.Vretrieveset("GyroScopeSensorState");
                        if (GyroScopeSensorStateTempF != null)
                        {
                            if (GyroScopeSensorStateTempF.Contains("1")) GyroScopeSensorStateF = true;
                        }
                        // The gyroscope setting is read again here, and the angle chart and label
                        // appear only when it is on.
                        if (GyroScopeSensorStateF == true)
                        {
                            var charts2 = Data.ChartFallwinkel();
                            chartView2.Visibility = ViewStates.Visible;
                            chartView2.Chart = charts2[1];
                            var moment = Resources.GetString(Resource.String.Peak) + " " + PeakWinkel + Resources.GetString(Resource.String.imWert) + " " + MaxWinkel + Resources.GetString(Resource.String.grads);
                            textWinkel.Text = moment;
                            textWinkel.Visibility = ViewStates.Visible;
                        }
                    }


                    // The read button comes back relabelled with the movstart text, so the user
                    // can run the analysis again.
                    tbread.Enabled = true;
                    tbread.Text = Resources.GetString(Resource.String.movstart);


                    textAuswertung.Text = Resources.GetString(Resource.String.movanalysis);
                    textAuswertung.Visibility = ViewStates.Visible;




                    string folderPath1 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                    // count0 bounds both loops below. It matches the list length because the count
                    // and the query read the same table over one connection.
                    SQLiteConnection conn1 = new SQLiteConnection(System.IO.Path.Combine(folderPath1, "Moving.db"), true);
                    int count0 = conn1.Table<MovingDBB>().Count();
                    MovingDBOutput = conn1.Query<MovingDBB>("select * from MovingDBB");

                    conn1.Close();


                    // The first count uses the static Max values as thresholds. Commas are
                    // replaced because Float.parseFloat accepts only a dot as the decimal point.
                    var GPeakMin = Java.Lang.Float.ParseFloat(System.Text.RegularExpressions.Regex.Replace(MaxBeschleunigung, ",", "."));
                    var KraftMin = Java.Lang.Float.ParseFloat(System.Text.RegularExpressions.Regex.Replace(MaxGKraft, ",", "."));
                    var Twink = 0.0f;
                    if (GyroScopeSensorState == true)
                    {
                        Twink = Java.Lang.Float.ParseFloat(System.Text.RegularExpressions.Regex.Replace(MaxWinkel, ",", "."));
                    }

                    // A row counts when MoveSpeed > MaxBeschleunigung and |Beschl| > MaxGKraft,
                    // plus, with the gyroscope on, Winkel > MaxWinkel. Example: thresholds 20 and
                    // 300, row MoveSpeed "25,1" and Beschl "-350" gives 25.1 > 20 and 350 > 300,
                    // so the row is counted.
                    for (int i = 0; i < count0; i++)
                    {
                        var valBeschl1 = Java.Lang.Float.ParseFloat(System.Text.RegularExpressions.Regex.Replace(MovingDBOutput[i].Beschl, ",", "."));
                        // Negative readings are compared by magnitude, so -350 and 350 pass the
                        // same threshold.
                        if (valBeschl1 < 0)
                        {
                            valBeschl1 *= -1;
                        }
                        if (Java.Lang.Float.ParseFloat(System.Text.RegularExpressions.Regex.Replace(MovingDBOutput[i].MoveSpeed, ",", ".")) > GPeakMin)
                        {
                            if (valBeschl1 > KraftMin)
                            {
                                if (GyroScopeSensorState == true)
                                {
                                    var vWinkel = MovingDBOutput[i].Winkel;
                                    if (vWinkel.Contains("NA"))
                                    {
                                        // An "NA" angle is read as 0.0, so such a row passes only
                                        // when the angle threshold is below zero.
                                        vWinkel = "0.0";
                                    }
                                    var valTwink = Java.Lang.Float.ParseFloat(System.Text.RegularExpressions.Regex.Replace(vWinkel, ",", "."));
                                    if (valTwink > Twink)
                                    {
                                        MessureCount += 1;
                                    }
                                }
                                else
                                {
                                    MessureCount += 1;
                                }
                            }
                        }
                    }


                    // The second count uses the stored thresholds Accelermin, Magnetmin and
                    // GyroMinrad; Beschl counts by its absolute value, as in the first count.
                    for (int i = 0; i < count0; i++)
                    {
                        // The stored doubles are turned back into strings here. In a culture with
                        // a comma decimal, 1.5 becomes "1,5", and the replace restores "1.5"
                        // before parsing. These values do not depend on i.
                        var valGSpeed = Java.Lang.Float.ParseFloat(System.Text.RegularExpressions.Regex.Replace(Accelermin.ToString(), ",", "."));
                        var valBeschl = Java.Lang.Float.ParseFloat(System.Text.RegularExpressions.Regex.Replace(MovingDBOutput[i].MoveSpeed, ",", "."));
                        var valGKraft = Java.Lang.Float.ParseFloat(System.Text.RegularExpressions.Regex.Replace(Magnetmin.ToString(), ",", "."));
                        var valGKraft1 = Java.Lang.Float.ParseFloat(System.Text.RegularExpressions.Regex.Replace(MovingDBOutput[i].Beschl, ",", "."));
                        if (valGKraft1 < 0)
                        {
                            valGKraft1 *= -1;
                        }
                        if (Java.Lang.Float.ParseFloat(System.Text.RegularExpressions.Regex.Replace(MovingDBOutput[i].MoveSpeed, ",", ".")) > valGSpeed)
                        {
                            if (valGKraft1 > valGKraft)
                            {
                                if (GyroScopeSensorState == true)
                                {
                                    var vWinkelS = MovingDBOutput[i].Winkel;
                                    if (vWinkelS.Contains("NA"))
                                    {
                                        vWinkelS = "0.0";
                                    }
                                    var valMZip = Java.Lang.Float.ParseFloat(System.Text.RegularExpressions.Regex.Replace(GyroMinrad.ToString(), ",", "."));
                                    var valMZip1 = Java.Lang.Float.ParseFloat(System.Text.RegularExpressions.Regex.Replace(vWinkelS, ",", "."));
                                    if (Java.Lang.Float.ParseFloat(System.Text.RegularExpressions.Regex.Replace(vWinkelS, ",", ".")) > valMZip)
                                    {
                                        MessureCountS += 1;
                                    }
                                }
                                else
                                {
                                    MessureCountS += 1;
                                }
                            }
                        }
                    }

                    // The second count appears only when the first one is above zero; otherwise a
                    // single fixed message is shown.
                    if (MessureCount > 0)
                    {
                        textAuswertung.Text = Resources.GetString(Resource.String.YourInfo4)
                            + " "
                            + MessureCount.ToString()
                            + Resources.GetString(Resource.String.YourInfo2)
                            + " "
                            + MessureCountS.ToString()
                            + " "
                            + Resources.GetString(Resource.String.YourInfo5);
                    }
                    else
                    {
                        textAuswertung.Text = Resources.GetString(Resource.String.YourInfo3);
                    }
                    Progressbar.Visibility = ViewStates.Invisible;
                    tbDelbtn.Enabled = true;

                    string vMSg = Resources.GetString(Resource.String.movResult1);
                    if (Convert.ToDouble(MaxBeschleunigung) > 30)
                    {
                        vMSg += Resources.GetString(Resource.String.movResult1);
                    }

                    textResult.Text = vMSg;
                    tbapply.Enabled = true;
                    tbapply.Visibility = ViewStates.Visible;
                    textResult.Visibility = ViewStates.Visible;
                };

                // Saves the peaks from the last recording as the thresholds that the read
                // handler's second count uses on its next run.
                tbapply.Click += async (o, e) =>
                {
                    //save values for working maximum 
                    utilitys _Utils = new utilitys();
                    CharConverters _Convert = new CharConverters();

                    string Accelerm = await _Utils.Vretrieveset("SensorAccelermin");
                    string Magnet = await _Utils.Vretrieveset("SensorMagnetmin");
                    string Gyromin = await _Utils.Vretrieveset("GyroMinrad");

                    // PeakBeschleunigung is a string, so the 0.00 format has no effect and only
                    // the width of 5 applies. For example, "3.2" becomes "  3.2".
                    var VPeakBeschleunigung = string.Format("{0,5:0.00}", PeakBeschleunigung);
                    var VMaxWinkel = _Convert.ConvertToDouble(MaxWinkel);

                    await _Utils.Vsaveset("SensorAccelermin", VPeakBeschleunigung.ToString());
                    await _Utils.Vsaveset("SensorMagnetmin", MaxGKraft.ToString());
                    // The stored angle threshold is one fifth of the maximum, so a MaxWinkel of
                    // "45" saves 9.
                    await _Utils.Vsaveset("GyroMinrad", (VMaxWinkel / 5).ToString());

                    string edits = "";
                    string edits1 = "";

                    TextToSpeechImplementation tts = new TextToSpeechImplementation();
                    Resources res = Resources;
                    edits = res.GetString(Resource.String.movGetCali);
                    edits1 = res.GetString(Resource.String.GetSafePassword);
                    if (SpeachOn)
                    {
                        tts.Speak(Context, res.GetString(Resource.String.movGetCali));
                    }

                    // The dialog cannot be cancelled. Its only button closes it, because BIHI_True
                    // does nothing.
                    new AndroidX.AppCompat.App.AlertDialog.Builder(Context)
                            .SetPositiveButton(res.GetString(Resource.String.GetSafeAT1), BIHI_True)
                            .SetMessage(edits)
                            .SetCancelable(false)
                            .SetTitle(edits1)
                            .Show();

                    textResult.Text = res.GetString(Resource.String.movresult2);
                    // Apply is disabled after one use and is turned back on only by the next read.
                    tbapply.Enabled = false;
                };


                // Removes every MovingDBB row but keeps the Moving.db file. The read button stays
                // disabled, and the Text6 record label is left as it was.
                tbDelbtn.Click += (o, e) =>
                {
                    tbread.Enabled = false;
                    Progressbar.Visibility = ViewStates.Visible;

                    string folderPath2 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                    // The existence check comes first because opening a SQLiteConnection on a
                    // missing path would create an empty database file.
                    String homeDir1 = folderPath2 + "/Moving.db";
                    if (System.IO.File.Exists(homeDir1))
                    {
                        SQLiteConnection conn2 = new SQLiteConnection(System.IO.Path.Combine(folderPath2, "Moving.db"), true);
                        int count = conn2.Table<MovingDBB>().Count();
                        conn2.DeleteAll<MovingDBB>();
                        conn2.Close();
                        // Delete is disabled only when a file was actually emptied.
                        tbDelbtn.Enabled = false;
                    }
                    textResult.Visibility = ViewStates.Gone;
                    tbapply.Visibility = ViewStates.Gone;
                    Progressbar.Visibility = ViewStates.Invisible;
                };
            }
        }


        /// <summary>
        /// Stores "1" under MessureDB, speaks a notice if speech is on and shows a confirmation
        /// dialog. Speech uses the SpeachOn value from the last load.
        /// </summary>
        public async void SaveGToggleOn()
        {
            utilitys _utility = new utilitys();
            // speichern 
            await _utility.Vsaveset("MessureDB", "1");

            Resources res = Resources;
            string edits = "";
            string edits1 = "";
            // Visi bei message
            if (SpeachOn)
            {
                TextToSpeechImplementation tts = new TextToSpeechImplementation();
                tts.Speak(Context, res.GetString(Resource.String.movMessureOn));
            }

            edits = res.GetString(Resource.String.movMessureTitle);
            edits1 = res.GetString(Resource.String.GetSafePassword);

            new AndroidX.AppCompat.App.AlertDialog.Builder(Context)
                    .SetPositiveButton(res.GetString(Resource.String.GetSafeAT1), BIHI_True)
                    .SetMessage(edits)
                    .SetCancelable(false)
                    .SetTitle(edits1)
                    .Show();
        }

        /// <summary>
        /// Empty handler, so the dialog's positive button only closes the dialog.
        /// </summary>
        private void BIHI_True(object sender, DialogClickEventArgs e)
        {
        }

        /// <summary>
        /// Stores "0" under MessureDB and speaks a notice. Only this off path sets the shared
        /// MainActivity.Csetting flag.
        /// </summary>
        public async void SaveGToggleOff()
        {
            MainActivity.Csetting = true;

            utilitys _utility = new utilitys();
            // speichern 
            await _utility.Vsaveset("MessureDB", "0");

            Resources res = Resources;
            if (SpeachOn)
            {
                TextToSpeechImplementation tts = new TextToSpeechImplementation();
                tts.Speak(Context, res.GetString(Resource.String.movMessureOff));
            }
        }
        /// <summary>
        /// Syncs SpeachOn and the recording switch with storage and shows the record count from
        /// Moving.db. It writes defaults for settings that are missing.
        /// </summary>
        public async void SetToggle()
        {
            // Aktueller Status im Toggle anzeigen
            utilitys Util = new utilitys();
            string SetGeo = await Util.Vretrieveset("MessureDB");
            string SpeachOnTmp = await Util.Vretrieveset("SpeachOn");
            if (SpeachOnTmp != null)
            {
                if (SpeachOnTmp.Contains("1"))
                {
                    SpeachOn = true;
                }
                else
                {
                    SpeachOn = false;
                }
            }
            else
            {
                await Util.Vsaveset("SpeachOn", "1");
                SpeachOn = true;
            }

            // A missing MessureDB leaves the switch off and stores "0", so later loads see an
            // explicit value.
            if (SetGeo != null)
            {
                if (SetGeo.ToString().Contains("1"))
                {
                    tglbtnSetting.Checked = true;
                }
                else
                {
                    tglbtnSetting.Checked = false;
                }
            }
            else
            {
                tglbtnSetting.Checked = false;
                await Util.Vsaveset("MessureDB", "0");
            }

            string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            String homeDir = folderPath + "/Moving.db";
            // Checked first so the count does not create an empty database; a missing file shows
            // "No Database" and disables both buttons.
            if (System.IO.File.Exists(homeDir))
            {
                SQLiteConnection conn = new SQLiteConnection(System.IO.Path.Combine(folderPath, "Moving.db"), true);
                int count = conn.Table<MovingDBB>().Count();
                conn.Close();
                Text6.Text = "Records: " + count.ToString();
                // With zero records, the buttons are left as they were, so the read button stays
                // disabled from setup.
                if (count > 0)
                {
                    tbread.Enabled = true;
                    tbDelbtn.Enabled = true;
                }
            }
            else
            {
                Text6.Text = "No Database";
                tbread.Enabled = false;
                tbDelbtn.Enabled = false;
            }
        }

        /// <summary>
        /// These lifecycle overrides only call the base implementation.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnDetach()
        {
            base.OnDetach();
        }

        public override void OnStop()
        {
            base.OnStop();
        }

        public override void OnPause()
        {
            base.OnPause();
        }
    }


}
