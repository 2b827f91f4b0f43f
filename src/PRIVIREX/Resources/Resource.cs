#pragma warning disable 1591

namespace PRIVIREX {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		public static void UpdateIdValues() {
		}
		
		public class Attribute {
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int accept = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int addbtn = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int antenna0 = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int antenna1 = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int antenna2 = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int antenna3 = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int appmap = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int btndecrement = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int btnincrement = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int btnon = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int btnriquadro = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int btntransparent = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int btnUpdate = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int CAPTURE = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int CAPTUREWait = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int estate = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int f = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int Fiamma = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int frecciadx = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int green = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int i0 = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int i1 = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int i2 = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int i3 = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int i4 = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int i5 = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int i6 = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int i7 = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int i8 = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int i9 = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int icon = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int INFO = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int inverno = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int luna = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int Modify = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int n = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int next = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int noantenna = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int punto = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int pushpin = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int pushpinMoving = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int remove = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int sceltatipologia = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int SEND = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int SENDWait = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int sole = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int splash1 = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int splash2 = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int termostato1X = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int termostato2x = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int ttouch = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int warning_32 = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int antenna_rimossa = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int ds_0 = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int ds_1 = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int ds_2 = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int ds_3 = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int ds_4 = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int ds_5 = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int ds_6 = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int ds_7 = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int ds_8 = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int ds_9 = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int ds__ = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int ds_o = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int envelope = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int est = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int ivr = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int msg_att = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int msg_ric = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int pins1 = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int pins2 = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int pinswin = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int romb_gio = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int termostato = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int termostato3 = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int unt = 2130837580;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			public const int D1 = 2131034155;
			
			public const int D2 = 2131034156;
			
			public const int D3 = 2131034158;
			
			public const int D4 = 2131034159;
			
			public const int D5 = 2131034160;
			
			public const int D6 = 2131034162;
			
			public const int Img = 2131034173;
			
			public const int MainLayout = 2131034127;
			
			public const int base2 = 2131034146;
			
			public const int btnAdd = 2131034115;
			
			public const int btnIncrement = 2131034147;
			
			public const int btnInserisci = 2131034141;
			
			public const int btnLoad = 2131034124;
			
			public const int btnLocalita = 2131034140;
			
			public const int btnModifica = 2131034113;
			
			public const int btnNext = 2131034116;
			
			public const int btnOK = 2131034123;
			
			public const int btnRimuovi = 2131034114;
			
			public const int btnSave = 2131034125;
			
			public const int btnSend = 2131034168;
			
			public const int btnSendWait = 2131034170;
			
			public const int btnTipo = 2131034139;
			
			public const int btnacq = 2131034169;
			
			public const int btnacqWait = 2131034171;
			
			public const int btnaddpin = 2131034133;
			
			public const int btndecrement = 2131034148;
			
			public const int btndevice = 2131034128;
			
			public const int btnestateinverno = 2131034150;
			
			public const int btngiornonotte = 2131034152;
			
			public const int btninfo = 2131034132;
			
			public const int btnmapdevice = 2131034129;
			
			public const int btnonoff = 2131034153;
			
			public const int btnopnnews = 2131034131;
			
			public const int btnsettemp = 2131034130;
			
			public const int btntipo1 = 2131034143;
			
			public const int btntipo2 = 2131034144;
			
			public const int chkmem = 2131034126;
			
			public const int fiamma = 2131034154;
			
			public const int img = 2131034112;
			
			public const int imgantenna = 2131034163;
			
			public const int imgmeteo = 2131034165;
			
			public const int imgriquadro1 = 2131034149;
			
			public const int imgriquadro2 = 2131034151;
			
			public const int lbgsm = 2131034164;
			
			public const int lblinfostatus = 2131034167;
			
			public const int lblmeteo = 2131034166;
			
			public const int lblnome = 2131034135;
			
			public const int lblnumero = 2131034137;
			
			public const int lbyahoo = 2131034172;
			
			public const int list_item = 2131034117;
			
			public const int mapWithOverlay = 2131034134;
			
			public const int punto1 = 2131034157;
			
			public const int punto2 = 2131034161;
			
			public const int txtNome = 2131034136;
			
			public const int txtNumero = 2131034138;
			
			public const int txtpwd = 2131034120;
			
			public const int txtuser = 2131034119;
			
			public const int widget0 = 2131034118;
			
			public const int widget33 = 2131034121;
			
			public const int widget34 = 2131034122;
			
			public const int widget44 = 2131034145;
			
			public const int widget45 = 2131034142;
			
			public const int btnadd = 2131034174;
			
			public const int btnAddpin = 2131034175;
			
			public const int btnconfigura = 2131034176;
			
			public const int btnEstInv = 2131034177;
			
			public const int btnincrement = 2131034178;
			
			public const int btnmappa = 2131034179;
			
			public const int btnModify = 2131034180;
			
			public const int btnnews = 2131034181;
			
			public const int btnnext = 2131034182;
			
			public const int btnOn = 2131034183;
			
			public const int btnremove = 2131034184;
			
			public const int btnsend = 2131034185;
			
			public const int btnsendWait = 2131034186;
			
			public const int btnswitch = 2131034187;
			
			public const int btntemp = 2131034188;
			
			public const int container = 2131034189;
			
			public const int imgfiamma = 2131034190;
			
			public const int imgmessage = 2131034191;
			
			public const int imgpuntoviola = 2131034192;
			
			public const int imgpuntoviola2 = 2131034193;
			
			public const int imgquadratino = 2131034194;
			
			public const int imgquadratino2 = 2131034195;
			
			public const int imgtermostato = 2131034196;
			
			public const int lblGSM = 2131034197;
			
			public const int lstitems = 2131034198;
			
			public const int myGmap = 2131034199;
			
			public const int termocontrols = 2131034200;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			public const int info = 2130903040;
			
			public const int list_item = 2130903041;
			
			public const int Lista = 2130903042;
			
			public const int login = 2130903043;
			
			public const int main = 2130903044;
			
			public const int MapWithOverlayLayout = 2130903045;
			
			public const int News = 2130903046;
			
			public const int selectdevice = 2130903047;
			
			public const int selecttype = 2130903048;
			
			public const int selecttypeLarge = 2130903049;
			
			public const int selecttypeSmall = 2130903050;
			
			public const int settemperature = 2130903051;
			
			public const int settemperatureLarge = 2130903052;
			
			public const int settemperatureSmall = 2130903053;
			
			public const int splash = 2130903054;
			
			public const int layoutrubrica = 2130903055;
			
			public const int Main = 2130903056;
			
			public const int mapview = 2130903057;
			
			public const int settempoperatore = 2130903058;
			
			public const int settempoperatore_L = 2130903059;
			
			public const int settempoperatoreM = 2130903060;
			
			public const int txtLista = 2130903061;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			public const int ApplicationName = 2130968576;
			
			public const int btnApply = 2130968598;
			
			public const int btnConvert = 2130968601;
			
			public const int btnDownloadNews = 2130968604;
			
			public const int btnEntry = 2130968602;
			
			public const int btnInsert = 2130968595;
			
			public const int btnLoad = 2130968599;
			
			public const int btnNext = 2130968603;
			
			public const int btnRemove = 2130968596;
			
			public const int btnSave = 2130968600;
			
			public const int btnSend = 2130968597;
			
			public const int lblName = 2130968586;
			
			public const int lblNews = 2130968592;
			
			public const int lblNumber = 2130968587;
			
			public const int lblPwd = 2130968590;
			
			public const int lblRec = 2130968591;
			
			public const int lblSelDevice = 2130968585;
			
			public const int lblType = 2130968588;
			
			public const int lblUser = 2130968589;
			
			public const int lblinfo1 = 2130968593;
			
			public const int lblinfo2 = 2130968594;
			
			public const int mnuConverter = 2130968582;
			
			public const int mnuInfo = 2130968584;
			
			public const int mnuLogin = 2130968581;
			
			public const int mnuNewDevice = 2130968579;
			
			public const int mnuNews = 2130968583;
			
			public const int mnuSelectDevice = 2130968577;
			
			public const int mnuSelectMap = 2130968578;
			
			public const int mnuSettemp = 2130968580;
			
			public const int msgConfig = 2130968612;
			
			public const int msgConfigError = 2130968615;
			
			public const int msgConfigLoaded = 2130968613;
			
			public const int msgConfigNotFound = 2130968614;
			
			public const int msgConfigRejected = 2130968617;
			
			public const int msgConfigSaved = 2130968616;
			
			public const int msgConversionError = 2130968610;
			
			public const int msgDeleteitem = 2130968609;
			
			public const int msgInaccessibleNews = 2130968620;
			
			public const int msgInsert = 2130968627;
			
			public const int msgInvalidValue = 2130968611;
			
			public const int msgLastDataReceived = 2130968624;
			
			public const int msgNamePresent = 2130968605;
			
			public const int msgNewDestination = 2130968636;
			
			public const int msgNewName = 2130968606;
			
			public const int msgNo = 2130968623;
			
			public const int msgNoNews = 2130968619;
			
			public const int msgNothingTosend = 2130968621;
			
			public const int msgNumberPresent = 2130968607;
			
			public const int msgOldData = 2130968634;
			
			public const int msgRemoveItem = 2130968608;
			
			public const int msgSendError = 2130968618;
			
			public const int msgTempDetected = 2130968626;
			
			public const int msgTempSet = 2130968625;
			
			public const int msgWaitNewData = 2130968637;
			
			public const int msgYes = 2130968622;
			
			public const int msgexit = 2130968640;
			
			public const int msglocationrequest = 2130968633;
			
			public const int msgmodifica = 2130968638;
			
			public const int msgmovePin = 2130968635;
			
			public const int msgremove = 2130968639;
			
			public const int msgselectlocation = 2130968632;
			
			public const int msgsendcommand = 2130968629;
			
			public const int msgsendrequest = 2130968628;
			
			public const int msgssending = 2130968631;
			
			public const int msgstringerror = 2130968630;
			
			public const int attesarisposta = 2130968641;
			
			public const int btncancel = 2130968642;
			
			public const int btnchkstatus = 2130968643;
			
			public const int btnok = 2130968644;
			
			public const int btnsettermo = 2130968645;
			
			public const int btnswtch = 2130968646;
			
			public const int lnkdatinondecodificabili = 2130968647;
			
			public const int mapbtn = 2130968648;
			
			public const int mapmsginfo1 = 2130968649;
			
			public const int mapmsginfo2 = 2130968650;
			
			public const int messaggiotrasferimentoinviato = 2130968651;
			
			public const int messaggiotrasferimentovuoto = 2130968652;
			
			public const int requestmessageconfirm = 2130968653;
			
			public const int risposta_no = 2130968654;
			
			public const int risposta_si = 2130968655;
			
			public const int sendmessageconfirm = 2130968656;
			
			public const int temperaturaRilevata = 2130968657;
			
			public const int ultimomessaggiotrasferimento = 2130968658;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
