/*
 * Keeps the app's shared thermostat state in static fields, saves it to two text files under path,
 * and parses the fixed-width status strings that carry each device's readings. loadsettings first
 * lets loadelenco rebuild ListaTermostati from ConfigElenco.txt, or migrate listadevice.txt
 * through loadOLDsettings. It then applies the status strings saved in Config.txt to the entries
 * it finds by name, and finally sets selecteddevice. savesettings writes both files back, with
 * GetStringForValues producing the same column layout that SetValueFromString reads. The weather
 * helpers turn a map point into a termostato with coordinates and fetch feed values for a woeid
 * into a tempo.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using PRIVIREX.Resources;
using System.Timers;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using Android.GoogleMaps;
using System.Globalization;
using System.IO;
using Android.Media;
using Android.Graphics;
using Android.Net;
using Android.Provider;

namespace PRIVIREX
{
    static class Parameters
    {
        public static int largezzadisplay = 0; 
        public static String user = "demo";
        public static String pwd = "demo";
        
        public static bool insertpoint = false;
        public static Boolean mapisdisplayed = false;
        public static Boolean positionfix = false;
        public static Boolean IsModifyMode = false;

        /// <summary>
        /// The device the UI is working on. loadsettings replaces it with the entry marked as
        /// selected, or with null; savesettings compares each entry to it by reference to decide
        /// which number gets the S marker.
        /// </summary>
        public static termostato selecteddevice = new termostato();
        public static termostato nuovotermostato = new termostato();

        /// <summary>
        /// Keyed by devicename. Position i in every list that savesettings writes is the i-th entry
        /// Values yields, and loadelenco pairs the lines back up by that same index.
        /// </summary>
        public static System.Collections.Generic.Dictionary<String, termostato> ListaTermostati = new System.Collections.Generic.Dictionary<String, termostato>();

        public static string oldkey;
        public static String servernumber = "3000000000";
        /// <summary>
        /// Appended as the last field of every string from GetStringForValues, so its length counts
        /// toward the 125-character length that SetValueFromString accepts.
        /// </summary>
        public static String serverID = "000000000000000000000000000000000000";
        public static String phonetype = "1";
        public static GetLastDeviceStatus DeviceStatus = new GetLastDeviceStatus();
        /// <summary>
        /// Latest status string per device number, written by GetLastDeviceStatus.Setstrdata.
        /// </summary>
        public static Dictionary<String, String> ListaChiamate;
        
        public static string currentuser = "";
        public static string currentpwd = "";

        /// <summary>
        /// Base directory for Config.txt and ConfigElenco.txt; when it is empty, Path.Combine
        /// yields bare file names. loadOLDsettings appends "/listadevice.txt" to it directly
        /// instead.
        /// </summary>
        public static string path = "";

        public static int count = 1;
        public static Boolean savecredentials = true;

        public static Boolean splashok = false;

        public static string lastmsg;
        public static int LoadWSCompleted = 0;
        public static int SaveWSCompleted = 0;

        /**************************************************WEATHER*************************************************** */
        //http://weather.yahooapis.com/forecastrss?w=714347&u=c
        public static termostato getDataFromInternet(GeoPoint coordinate)
        {
            // Only the coordinates come from the point; the remaining fields keep the defaults set
            // by initvariabili unless they are overwritten below.
            termostato ret = new termostato();
            
            // GeoPoint stores microdegrees as integers, so for example 45123456 / 1E6 gives
            // 45.123456 degrees.
            ret.lat = coordinate.LatitudeE6 / 1E6;
            ret.lon = coordinate.LongitudeE6 / 1E6;

            try{
                // A woeid of "0" makes getweather return at once without a request, so a point
                // built here never triggers a weather download.
                ret.woeid = "0";
                ret.indirizzo1 = "";
                ret.indirizzo2 = "";
            }
            catch
            {
            }

            return ret;
        }
        public static  tempo getweather(String woeid)
        {
            tempo ret = new tempo();
        
            ret.woeid = woeid;

            // With "0", the caller gets a tempo whose only set field is woeid.
            if (woeid == "0") return ret; 
            try
            {
                String url = "http://weather.yahooapis.com/forecastrss?w=" + woeid + "&u=c";
                System.Net.WebRequest request = WebRequest.Create(url);
                // If required by the server, set the credentials.
                request.Credentials = CredentialCache.DefaultCredentials;
                // Get the response.
                using System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
                // Display the status.
                Console.WriteLine(response.StatusDescription);
                // Get the stream containing content returned by the server.
                using System.IO.Stream str = response.GetResponseStream();

                // Open the stream using a StreamReader for easy access.
                using StreamReader sr = new StreamReader(str);
                // Read the content.
                string responseFromServer = sr.ReadToEnd();

                // The whole response is parsed in one go; malformed XML throws and ends up in the
                // catch below.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.InnerXml = responseFromServer;

                // Clean up the streams and the response.
                sr.Close();
                str.Close();
                response.Close();

                XmlNodeList childItems = xmlDoc.GetElementsByTagName("rss");

                // Only the direct children of the first child of the rss element are examined,
                // plus the children of any item element among them; any deeper nesting is ignored.
                foreach (XmlNode node in childItems[0].FirstChild)
                {
                    switch (node.Name)
                    {
                        case "yweather:wind":
                            // Values are copied as the raw attribute strings, with no unit or
                            // number conversion.
                            foreach (XmlAttribute na in node.Attributes)
                            {
                                if (na.Name == "direction")
                                    ret.direzionevento = na.Value;
                                if (na.Name == "speed")
                                    ret.vento = na.Value;
                            }
                            break;
                        case "yweather:atmosphere":
                            foreach (XmlAttribute na in node.Attributes)
                            {
                                if (na.Name == "humidity")
                                    ret.umidita = na.Value;
                            }
                            break;
                        case "item":
                            // Skips item nodes that are not elements, because the cast below needs
                            // an XmlElement.
                            if (node.NodeType.ToString() == "Element")
                            {
                                XmlElement eNewsItem = (XmlElement)node;

                                foreach (XmlNode nx in eNewsItem.ChildNodes)
                                {
                                    switch (nx.Name)
                                    {
                                        // code and temp are taken from the condition element;
                                        // every attribute is also echoed to the console.
                                        case "yweather:condition":
                                            foreach (XmlAttribute na in nx.Attributes)
                                            {
                                                if (na.Name == "code")
                                                    ret.codicecondizione = na.Value; ;
                                                if (na.Name == "temp")
                                                    ret.temperatura = na.Value;
                                                Console.WriteLine(na.Name + " : " + na.Value);
                                            }
                                            break;
                                        case "description":
                                            String s = nx.ChildNodes[0].Value;
                                            // For a description starting with <img src="abc"/>,
                                            // IndexOf("img src=") is 1, so the start is 10. The
                                            // first '>' is at 15, so the end is 13, and
                                            // Substring(10, 3) gives abc without quotes. Only the
                                            // first '>' in the text is used.
                                            int imgstart = s.IndexOf("img src=")+9;
                                            int imgend = s.IndexOf(">")-2;

                                            ret.pathicona = s.Substring(imgstart, imgend - imgstart);
                                            break;
                                    }
                                }

                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is swallowed, and fields filled before it remain set in the returned
                // object.
                ex.GetHashCode(); //do nothing
            }
            return ret ;
        }

         /// <summary>
         /// Writes the device list to ConfigElenco.txt and the status data to Config.txt. It
         /// returns 1 after writing a non-empty list, 0 after emptying both files, and 2 if
         /// anything throws, in which case one file may already be written.
         /// </summary>
         public static int savesettings()
        {
            try
            {
                String elenconomi = "";
                String elenconumeri = "";
                String elencotipi = "";
                String elencodati = "";

                String elencoposizioni = "";
                String elencoindirizzi = "";

                string filenameelenco = System.IO.Path.Combine(path, "ConfigElenco.txt");
                string filename = System.IO.Path.Combine(path, "Config.txt");

                // With an empty list the loop never runs, which keeps the trailing-separator
                // removals below from acting on empty strings.
                if (ListaTermostati != null && ListaTermostati.Count > 0)
                {

                    foreach (termostato t in ListaTermostati.Values)
                    {
                        elenconomi = elenconomi + t.devicename + ",";
                        // The selected device's number is prefixed with S, so devices 123
                        // (selected) and 456 give the line S123,456. loadelenco strips the S and
                        // returns that device's name.
                        if (selecteddevice != null && t == selecteddevice)
                            elenconumeri = elenconumeri + "S" + t.devicenumber + ",";
                        else
                            elenconumeri = elenconumeri + t.devicenumber + ",";
                        elencotipi = elencotipi + t.devicetype + ",";

                        // The fields start with defaults so that a failing getter still leaves one
                        // entry per device and keeps the fields aligned by index.
                        String stringforvalues=" ";
                        String strdatetime="";
                        String strguidUR = "";
                        try
                        {
                            stringforvalues = t.GetStringForValues();
                            // Ticks are stored so that loadsettings can rebuild the exact DateTime
                            // with new DateTime(ticks).
                            strdatetime = t.DataUltimaRichiesta.Ticks.ToString();
                            strguidUR = t.GuidUltimaRichiesta;
                        }
                        catch
                        {
                        }

                        // Each device becomes lastmsg;values;ticks;guid, and the devices are
                        // joined by commas. loadsettings splits them back the same way.
                        elencodati = elencodati + t.lastmsg + ";" + stringforvalues+";"+strdatetime +";"+strguidUR+",";
                        String strposizione = t.lat + ":" + t.lon + ":" + t.woeid;
                        elencoposizioni = elencoposizioni + strposizione + "|";
                        String strindirizzi = t.indirizzo1 + ":" + t.indirizzo2;
                        elencoindirizzi =elencoindirizzi +  strindirizzi + "|";

                    }
                    // Each list ends with one separator per device, so removing the last character
                    // drops only the final one.
                    elenconomi = elenconomi.Remove(elenconomi.Length - 1, 1);
                    elenconumeri = elenconumeri.Remove(elenconumeri.Length - 1, 1);
                    elencotipi = elencotipi.Remove(elencotipi.Length - 1, 1);
                    elencoindirizzi = elencoindirizzi.Remove(elencoindirizzi.Length - 1, 1);
                    elencoposizioni = elencoposizioni.Remove(elencoposizioni.Length - 1, 1);
                    elencodati = elencodati.Remove(elencodati.Length - 1, 1);

                    // Config.txt holds two lines, the names and the data, in the order that
                    // loadsettings reads alllines[0] and alllines[1].
                    String datasalvataconfig = elenconomi + System.Environment.NewLine + elencodati  + System.Environment.NewLine;
                    // ConfigElenco.txt holds five lines in the fixed order names, numbers, types,
                    // positions, addresses, which loadelenco reads by index 0 to 4.
                    String datasalvataelenco = elenconomi + System.Environment.NewLine + elenconumeri + System.Environment.NewLine + elencotipi + System.Environment.NewLine + elencoposizioni + System.Environment.NewLine + elencoindirizzi;

                    System.IO.File.WriteAllText(filenameelenco, datasalvataelenco);
                    System.IO.File.WriteAllText(filename, datasalvataconfig);
                    return 1;
                }
                // An empty list truncates both files; ReadAllLines then returns no lines, and the
                // loaders skip parsing.
                System.IO.File.WriteAllText(filenameelenco, "");
                System.IO.File.WriteAllText(filename, "");
                return 0;

            }
            catch (Exception)
            {
                return 2;
            }
        }

         /// <summary>
         /// Restores the full state. loadelenco must run first because Config.txt data is applied
         /// only to names already present in ListaTermostati. Any exception is swallowed, leaving
         /// whatever state was reached.
         /// </summary>
         public static void loadsettings()
        {

            try
            {
                //***************************************termostati
                String chiave = loadelenco();
                //***************************************fine termostati
                string filename1 = System.IO.Path.Combine(path, "Config.txt");
                if (System.IO.File.Exists(filename1))
                {
                    String[] alllines = System.IO.File.ReadAllLines(filename1);
                    if (alllines.Length > 0)
                    {
                        String elenconomi = alllines[0];
                        // The name list and the data list are paired by index i, so they must have
                        // been written together by savesettings.
                        String elencodati = alllines[1];

                        String[] nomi = elenconomi.Split(',');
                        String[] datitermostati = elencodati.Split(',');
                        int count = nomi.Count();
                        for (int i = 0; i < count; i++)
                        {
                            // Names in Config.txt without a matching entry from ConfigElenco.txt
                            // are skipped.
                            if (ListaTermostati.ContainsKey(nomi[i]))
                            {
                                termostato t = ListaTermostati[nomi[i]];

                                try
                                {
                                    String[] dati = datitermostati[i].Split(';');
                                    int stato = 0;
                                    // A string with more than two ';' parts is the
                                    // lastmsg;values;ticks;guid form. Otherwise the first part is
                                    // taken as the status string alone.
                                    if (dati.Length > 2)
                                    {
                                        // Mode 2 copies the parsed values into the device and sets
                                        // both dates to the string's own timestamp; the ticks read
                                        // next then overwrite DataUltimaRichiesta.
                                        t.SetValueFromString(dati[1], 2,out stato);
                                        t.lastmsg = dati[0];

                                        // A parse failure here is caught per device, so the other
                                        // devices still load.
                                        long dataultimamod = (long)Convert.ToDecimal(dati[2]);
                                        t.DataUltimaRichiesta = new DateTime(dataultimamod);
                                       t.GuidUltimaRichiesta = dati[3];
                                    }
                                    else
                                        t.SetValueFromString(dati[0], 2, out stato);

                                }
                                catch (Exception)
                                {
                                    
                                }
                                ListaTermostati[nomi[i]] = t;
                            }
                        }
                    }
                }
                // A non-empty key comes from the S-marked number in ConfigElenco.txt; with no
                // marker, nothing is selected.
                if (chiave != "")
                    selecteddevice = ListaTermostati[chiave];
                else
                    selecteddevice = null;

            }
            catch (Exception)
            {
                
            }

        }

        /// <summary>
        /// Rebuilds ListaTermostati from ConfigElenco.txt and returns the name of the S-marked
        /// device, or "" if none is marked or anything throws. When the file is missing, it
        /// migrates the older format and returns "".
        /// </summary>
        public static string loadelenco()
        {
            try
            {
                string ret = "";
                string filename = System.IO.Path.Combine(path, "ConfigElenco.txt");
                if (System.IO.File.Exists(filename))
                {
                    String[] alllines = System.IO.File.ReadAllLines(filename);
                    // The five lines are read by fixed index, in the order savesettings writes
                    // them.
                    if (alllines.Length > 0)
                    {
                        String elenconomi = alllines[0];
                        String elenconumeri = alllines[1];
                        String elencotipi = alllines[2];
                        String elencoposizioni = alllines[3];
                        String elencoindirizzi = alllines[4];

                        String[] nomi = elenconomi.Split(',');
                        String[] numeri = elenconumeri.Split(',');
                        String[] tipi = elencotipi.Split(',');
                        String[] posizioni = elencoposizioni.Split('|');
                        String[] indirizzi = elencoindirizzi.Split('|');

                        int count = nomi.Count();
                        // The dictionary is cleared before refilling, so entries from an earlier
                        // load do not survive.
                        ListaTermostati.Clear();
                        Boolean selezionato = false;
                        for (int i = 0; i < count; i++)
                        {
                            termostato tm = new termostato();
                            tm.devicename = nomi[i];
                            // If several numbers carry S, each one overwrites ret, and the last
                            // one wins.
                            if (numeri[i].StartsWith("S"))
                            {
                                selezionato = true;
                                tm.devicenumber = numeri[i].Substring(1);
                            }
                            else
                                tm.devicenumber = numeri[i];

                            tm.devicetype = tipi[i];
                            // Positions are lat:lon:woeid and addresses are indirizzo1:indirizzo2,
                            // both at the same index as the name.
                            String[] posizione = posizioni[i].Split(':');
                            tm.lat = Convert.ToDouble(posizione[0]);
                            tm.lon = Convert.ToDouble(posizione[1]);
                            tm.woeid = posizione[2];
                            String[] indirizzo = indirizzi[i].Split(':');
                            tm.indirizzo1 = indirizzo[0];
                            tm.indirizzo2 = indirizzo[1];

                            // Add throws on a repeated name; the catch then returns "", and the
                            // entries added so far stay in the dictionary.
                            ListaTermostati.Add(nomi[i], tm);
                            if (selezionato)
                            {
                                ret = tm.devicename;
                                selezionato = false;
                            }
                        }
                    }
                }
                else
                {
                    // The migration ends by calling savesettings, so the next load finds
                    // ConfigElenco.txt.
                    loadOLDsettings();
                }
                return ret;
            }
            catch (Exception)
            {
                return "";
            }


        }


        /// <summary>
        /// Reads listadevice.txt, where records are separated by '!' and fields by '|', with the
        /// name first and the number second. For example, A|1!B|2! yields two devices, and the
        /// empty record after the final '!' is skipped.
        /// </summary>
        public static void loadOLDsettings()
        {
            try
            {
                FileInfo file = new FileInfo(path + "/listadevice.txt");
                String corpofile = "";

                if (file.Exists)
                {
                    corpofile = System.IO.File.ReadAllText(path + "/listadevice.txt");
                    String[] termostati = corpofile.Split('!');
                    int count = termostati.Count();
                    ListaTermostati.Clear();
                    for (int z = 0; z < count; z++)
                    {
                        String[] campi = termostati[z].Split('|');
                        // An empty first field, such as from a trailing '!', is skipped instead of
                        // adding a nameless device.
                        if (campi[0] != "")
                        {
                            termostato tm = new termostato();
                            tm.devicename = campi[0];
                            tm.devicenumber = campi[1];

                            ListaTermostati.Add(tm.devicename, tm);
                        }
                    }

                }
            }
            catch
            {
            }

            // Runs even when the file is missing or parsing failed, saving whatever
            // ListaTermostati holds; with an empty list, both new files are written empty.
            savesettings();
        }


        /// <summary>
        /// True when every character is a Unicode number or a comma, so "12,5" passes and "12.5"
        /// fails. An empty string returns true because the loop never runs, and null returns false
        /// through the catch.
        /// </summary>
        public static bool IsNumeric(string str)
        {
            try
            {
                char[] chars = str.ToCharArray();
                foreach (char charx in chars)
                {
                    if (Char.IsNumber(charx) || charx==',')
                    {
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }

            catch
            {
                return false;
            }
        }

    }



   
    /// <summary>
    /// One device's settings, position and last status. The devicestr fields keep the raw
    /// three-character values from the status string, and the deviceT fields keep the same values
    /// divided by 10.
    /// </summary>
    public class termostato
    {

        public string devicename;
        public string devicenumber;
        public string devicetype;
        public string devicestrNotteEstate;
        public string devicestrGiornoEstate;
        public string devicestrGiornoInverno;
        public string devicestrNotteInverno;
        public string devicestrTemperaturaRilevata;
        public Decimal deviceTNotteEstate;
        public Decimal deviceTGiornoEstate;
        public Decimal deviceTGiornoInverno;
        public Decimal deviceTNotteInverno;
        public Decimal deviceTTemperaturaRilevata;
        
        public double lat;
        public double lon;
        public string woeid;
        public string indirizzo1;
        public string indirizzo2;


        //le seguenti invece devono essere salvate nel file "Config.txt"

        public string lastmsg;
        public Boolean deviceEstateInverno;
        public Boolean deviceGiornoNotte;
        public int deviceRele;
        public Boolean deviceOnOff;
        public int deviceGSM;
        public String IMEI;

        /// <summary>
        /// DataUltimaRichiesta and GuidUltimaRichiesta are saved in Config.txt and are what
        /// SetValueFromString compares incoming data against to set isnewdata.
        /// </summary>
        public DateTime DataUltimaRichiesta;
        public String GuidUltimaRichiesta;
        public String GuidLastreceived;
        public DateTime DataUltimiDati;
        public Boolean WaitNewData;
       
        /// <summary>
        /// Every new instance starts from the defaults in initvariabili.
        /// </summary>
        public termostato()
        {
            initvariabili();
         }

        
        /// <summary>
        /// Builds the status string in the column layout that SetValueFromString parses. The layout
        /// is "01+", then five 3-character temperatures, relay, on/off, summer/winter and day/night
        /// flags, a 2-digit GSM value, the IMEI, a 14-digit timestamp, GuidLastreceived and
        /// serverID. It returns "" if anything throws.
        /// </summary>
        public String GetStringForValues()
        {
            String ret = "";
            try
            {
                String strrele = "0";
                // Any relay value other than 1, including the -1 that SetValueFromString sets for
                // an unknown character, is written as "0".
                if (deviceRele == 1)
                    strrele = "1";
                
                String stronoff = "";
                if (deviceOnOff)
                {
                    stronoff = "1";
                }
                else
                {
                    stronoff = "0";
                }

                String strestateinverno = "0";
                if (deviceEstateInverno)
                {
                    strestateinverno = "1";
                }
                String strgiornonotte ="0";
                if (deviceGiornoNotte)
                {
                    strgiornonotte = "1";
                }

                String strGSM;
                // Pads to two digits, so 7 becomes 07.
                if (deviceGSM < 10)
                    strGSM = "0" + deviceGSM.ToString();
                else
                    strGSM = deviceGSM.ToString();

                String stranno = DataUltimiDati.Year.ToString();
                // A one-digit year gets three leading zeros, so the default DateTime (year 1)
                // gives 0001.
                if (stranno.Length == 1)
                    stranno = "000" + stranno;

                String strmese = DataUltimiDati.Month.ToString();
                if (strmese.Length == 1)
                    strmese = "0" + strmese;

                String strgiorno = DataUltimiDati.Day.ToString();
                if (strgiorno.Length == 1)
                    strgiorno = "0" + strgiorno;

                String strora = DataUltimiDati.Hour.ToString();
                if (strora.Length == 1)
                    strora = "0" + strora;

                String strminuti = DataUltimiDati.Minute.ToString();
                if (strminuti.Length == 1)
                    strminuti = "0" + strminuti;

                String strsecondi = DataUltimiDati.Second.ToString();
                if (strsecondi.Length == 1)
                    strsecondi = "0" + strsecondi;

                // The timestamp has the form yyyyMMddHHmmss; the default DateTime yields
                // 00010101000000.
                String strtime = stranno + strmese + strgiorno + strora + strminuti + strsecondi; 
                String struid = IMEI; 
                String strguid = GuidLastreceived; 
                String struidm= Parameters.serverID; 

                ret = "01+" + devicestrTemperaturaRilevata + devicestrNotteEstate + devicestrNotteInverno + devicestrGiornoEstate + devicestrGiornoInverno + strrele + stronoff + strestateinverno + strgiornonotte + strGSM + struid +strtime + strguid + struidm;
            }
            catch
            {
            }
                return ret;
        }

        /// <summary>
        /// Parses a status string and updates the device. It returns the input unchanged for the
        /// two server-error prefixes, "KO" for a bad length, bad field or any exception, and "OK"
        /// otherwise. acceptnewdata 2 is used when loading from storage; only 1 and 2 copy values
        /// into the fields. isnewdata is 3 for newer data, 0 for data already seen or loaded from
        /// storage, and -1 for older data.
        /// </summary>
        public string SetValueFromString(string str, int acceptnewdata, out int isnewdata)
        {
            isnewdata = 0;
            try
            {
                if (str.StartsWith("TERMOSTATO:") | str.StartsWith("CRONOTERMOSTATO:"))
                {
                    //gestione errore server
                    return str;
                }


                // A string from GetStringForValues is 125 characters long when every field has its
                // expected width: 3+15+4+2+15+14+36+36.
                if (str.Length >= 125 &str.Length<127)
                {

                    Boolean checkres;
                    // Characters 3 to 5 hold the measured temperature in tenths, so "215" becomes
                    // 21.5 below. Positions 6, 9, 12 and 15 hold the four setpoints in the same
                    // form.
                    string chartemp = str.Substring(3, 3);
                    int temptn;
                    checkres = Int32.TryParse(chartemp, NumberStyles.Integer, CultureInfo.InvariantCulture, out temptn);
                    if (!checkres) return "KO";
                   

                    String charnotteestate = str.Substring(6, 3);
                    int checknotteestate;
                    checkres = Int32.TryParse(charnotteestate, NumberStyles.Integer, CultureInfo.InvariantCulture, out checknotteestate);
                    if (!checkres) return "KO";

                    string charnotteinverno = str.Substring(9, 3);
                    int checknotteinverno;
                    checkres = Int32.TryParse(charnotteinverno, NumberStyles.Integer, CultureInfo.InvariantCulture, out checknotteinverno);
                    if (!checkres) return "KO"; 

                    string chargiornoestate = str.Substring(12, 3);
                    int checkgiornoestate;
                    checkres = Int32.TryParse(chargiornoestate, NumberStyles.Integer, CultureInfo.InvariantCulture, out checkgiornoestate);
                    if (!checkres) return "KO"; 

                    string chargiornoinverno = str.Substring(15, 3);
                    int checkgiornoinverno;
                    checkres = Int32.TryParse(chargiornoinverno, NumberStyles.Integer, CultureInfo.InvariantCulture, out checkgiornoinverno);
                    if (!checkres) return "KO";

                    decimal temp = (decimal)temptn / 10;
                    decimal notteestate = (decimal)checknotteestate / 10;
                    decimal notteinverno = (decimal)checknotteinverno / 10;
                    decimal giornoestate = (decimal)checkgiornoestate / 10;
                    decimal giornoinverno = (decimal)checkgiornoinverno / 10;

                    // Characters 39 to 52 hold the yyyyMMddHHmmss timestamp. Non-digits or an
                    // invalid date throw, and the catch turns that into "KO".
                    int year = Convert.ToInt32(str.Substring(39, 4));
                    int month = Convert.ToInt32(str.Substring(43, 2));
                    int day = Convert.ToInt32(str.Substring(45, 2));
                    int hour = Convert.ToInt32(str.Substring(47, 2));
                    int minute= Convert.ToInt32(str.Substring(49, 2));
                    int second = Convert.ToInt32(str.Substring(51, 2));
                    // Characters 53 to 88 hold the GUID of the message.
                    GuidLastreceived = str.Substring(53, 36);


                    String chrele = str.Substring(18, 1);
                    String chronoff = str.Substring(19, 1);
                    String chrestate = str.Substring(20, 1);
                    int intestate;

                    checkres = Int32.TryParse(chrestate, NumberStyles.Integer, CultureInfo.InvariantCulture, out intestate);
                    if (!checkres) return "KO";
                    // The flag must parse as a digit no greater than 1; only "1" counts as true.
                    if (intestate > 1) return "KO";


                    Boolean bestate = false;
                    if (chrestate == "1") bestate = true; else bestate = false;

                    Boolean bgiornonotte = false;
                    String chrgiornonotte = str.Substring(21, 1);
                    int intgiornonotte;
                    checkres = Int32.TryParse(chrgiornonotte, NumberStyles.Integer, CultureInfo.InvariantCulture, out intgiornonotte);
                    if (!checkres) return "KO";
                    if (intgiornonotte > 1) return "KO";

                    if (chrgiornonotte == "1") bgiornonotte = true; else bgiornonotte = false;



                    // Characters 22 to 23 hold the GSM value and characters 24 to 38 the
                    // 15-character IMEI.
                    String chrgsm = str.Substring(22, 2);
                    String chimei = str.Substring(24, 15);

                    int intgsm;
                    checkres = Int32.TryParse(chrgsm, NumberStyles.Integer, CultureInfo.InvariantCulture, out intgsm);
                    if (!checkres) return "KO"; 

                    DateTime newdata = new DateTime(year, month, day, hour, minute, second);
                    // DataUltimiDati only moves forward here, whatever the mode.
                    if(DataUltimiDati<newdata) DataUltimiDati = newdata;


                    // Mode 2 treats the string as already known, setting both dates to its
                    // timestamp and reporting nothing new.
                    if (acceptnewdata == 2)
                    {
                        DataUltimaRichiesta = newdata;
                        DataUltimiDati = newdata;
                        isnewdata = 0;
                    }
                    else
                    {
                        // A GUID equal to the last request's GUID marks the data as the answer to
                        // that request, so it counts as new regardless of timestamps.
                        if (GuidUltimaRichiesta == GuidLastreceived)
                        {
                            DataUltimiDati = newdata;
                            isnewdata = 3;
                        }
                        else
                        {
                            // Otherwise the timestamp decides: equal to the last request gives 0,
                            // later gives 3, and earlier gives -1.
                            if (DataUltimaRichiesta == newdata)
                                isnewdata = 0;
                            else
                            {
                                if (DataUltimaRichiesta < newdata)
                                {
                                    DataUltimiDati = newdata;
                                    isnewdata = 3;
                                }
                                else
                                    isnewdata = -1;
                            }
                        }
                    }

                    


                    WaitNewData = false;
                    if (acceptnewdata > 0)
                    {
                        if (acceptnewdata == 2 | acceptnewdata == 1)
                        {
                            lastmsg = str;
                            deviceTTemperaturaRilevata = temp;
                            deviceTNotteEstate = notteestate;
                            deviceTNotteInverno = notteinverno;
                            deviceTGiornoEstate = giornoestate;
                            deviceTGiornoInverno = giornoinverno;
                            deviceEstateInverno = bestate;
                            deviceGiornoNotte = bgiornonotte;
                            deviceGSM = intgsm;
                            devicestrTemperaturaRilevata = chartemp;
                            devicestrNotteEstate = charnotteestate;
                            devicestrNotteInverno = charnotteinverno;
                            devicestrGiornoEstate = chargiornoestate;
                            devicestrGiornoInverno = chargiornoinverno;

                            // -1 marks a relay character that is neither "0" nor "1".
                            deviceRele = -1;
                            if (chrele == "1") deviceRele = 1;
                            if (chrele == "0") deviceRele = 0;


                            // Any other on/off character leaves deviceOnOff as it was.
                            if (chronoff == "1") deviceOnOff = true;
                            if (chronoff == "0") deviceOnOff = false;

                            IMEI = chimei;
                        }
                    }
                    return "OK";
                }
                else
                    return "KO";

            }
            catch
            {
                return "KO";
            }
                
        }
        /// <summary>
        /// Sets the defaults that a newly created device shows and saves until real data arrives.
        /// </summary>
        void initvariabili()
        {
            devicename ="Nessuno";
           devicenumber="0000";
           devicetype="Termostato";
           // Setpoints are stored as tenths in three characters, so "140" reads as 14.0 once
           // SetValueFromString divides by 10.
           devicestrNotteEstate="140";
           devicestrGiornoEstate="200";
           devicestrGiornoInverno="200";
           devicestrNotteInverno="200";
           devicestrTemperaturaRilevata="200";

           lastmsg = "";

           //tutto il resto e' a posto e non serve inizializzarlo

          lat=0;
           lon=0;
          woeid="0";
           indirizzo1="";
           indirizzo2="";
        }

    }

    /// <summary>
    /// Holds weather values as the raw strings that getweather copies from the feed; fields the
    /// feed does not supply stay null.
    /// </summary>
    public class tempo
    {
        //http://weather.yahooapis.com/forecastrss?w=714347&u=c

        public tempo Domani;
        public tempo DopoDomani;
        public string temperatura;
        public string vento;
        public string direzionevento;
        public string umidita;
        public string pathicona;
        /// <summary>
        /// "0" is the woeid value that getweather treats as having no location to query.
        /// </summary>
        public string woeid = "0";
        public string codicecondizione = "0";
    }

    /// <summary>
    /// Holds the most recently received status string and mirrors it into Parameters.ListaChiamate.
    /// </summary>
    public class GetLastDeviceStatus : Activity
    {
        
       private System.Threading.Timer tmrgetstatus;
        public bool tmrRunning = false;
        string strcurrentIDrequest;

        public string strlastdata = "";

        public Boolean MatchIdrequest= false;


        /// <summary>
        /// Stores strdata as the latest data and records it under the selected device's number,
        /// replacing any earlier entry for that number. Exceptions are only logged to the console.
        /// </summary>
        public void Setstrdata(String strdata)
        {
            try
            {
                strlastdata = strdata;
                    if (Parameters.ListaChiamate.ContainsKey(Parameters.selecteddevice.devicenumber))
                    {
                        Parameters.ListaChiamate[Parameters.selecteddevice.devicenumber] = strdata; 
                    }
                    else
                    {
                        Parameters.ListaChiamate.Add(Parameters.selecteddevice.devicenumber, strdata);
                    }
            }
            catch (Exception ex)
            {
                Console.WriteLine( "Errore in setstrdata"+ex.Message);
            }


        }

       int countertest = 0;

    }

}
