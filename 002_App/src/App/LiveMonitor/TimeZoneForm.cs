/*
 * Lets the user search places over HTTP and pick one, which writes that place's zone, display name
 * and coordinates into the owner's settings and refreshes its screens. TimeZoneForm keeps a city
 * list seeded with three entries and rebuilds its clickable rectangles on every paint, and clicks
 * are routed through those rectangles. Searches run off the UI thread, and a version counter
 * discards stale results. ZoneCatalog holds a fixed option list and a translation table read from
 * an embedded tab-separated resource, used to pick text by language code. DisplayDevices lists
 * each screen as an option, naming it from WMI monitor data where an id matches.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Printing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Media;
using System.Runtime.InteropServices;
using System.Text;
using System.Reflection;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;
using System.Management;
using System.Speech.Recognition;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Net.Http;
using System.Globalization;
using System.Threading;
using Localization;


namespace App.LiveMonitor
{
/// <summary>
/// A place shown in the list; Iana is what SelectCity hands to TimeZoneLookup, and Display is used
/// both for the row text and the saved city.
/// </summary>
public class City {
public string Name, Country, Iana;
public double Lat, Lon;
public string Display { get { return Name + StringTable.fp() + Country; } }
}
public class TimeZoneForm : Form {
MainForm mainForm;
TextBox searchBox;
System.Windows.Forms.Timer fadeTimer;
List<City> cities = new List<City>();
/// <summary>
/// Cleared and refilled in each OnPaint, so clicks only reach rectangles from the latest paint;
/// OnFormMouseClick runs the first match, so insertion order decides overlaps.
/// </summary>
List<KeyValuePair<RectangleF, Action>> hitAreas = new List<KeyValuePair<RectangleF, Action>>();
string status = StringTable.CachedString3();
bool searching = false;
/// <summary>
/// Incremented per search; a search whose captured version no longer matches has been superseded
/// and must not touch cities, status or the searching flag.
/// </summary>
int searchVersion = 0;
/// <summary>
/// Eased toward 1 by FadeTimer_Tick; starts at 0 to match the initial Opacity.
/// </summary>
float fade = 0f;

string Localize(string text,string localText){return mainForm.GetLocalizedText(text,localText);}

public TimeZoneForm(MainForm owner){
// The window region is clipped once to a rounded rectangle of radius 20 over the current size, and
// Opacity starts at 0 so the fade-in can raise it.
mainForm=owner;Text=StringTable.HA();ClientSize=new Size(510,420);FormBorderStyle=FormBorderStyle.None;StartPosition=FormStartPosition.CenterParent;BackColor=IconPainter.Ink;DoubleBuffered=true;ShowInTaskbar=false;Font=new Font(TextPainter.FontName,11f);using(var path=TextPainter.CreateRoundedPath(new RectangleF(0,0,Width,Height),20))Region=new System.Drawing.Region(path);Opacity=0;
// Text direction follows the owner's language; Enter and Escape go to SearchBox_KeyDown, while
// clicks on the form itself go through the hit areas.
searchBox=new TextBox(){Left=57,Top=100,Width=349,Height=27,BorderStyle=BorderStyle.None,BackColor=IconPainter.Card,ForeColor=IconPainter.White,Font=new Font(TextPainter.FontName,12f)};Controls.Add(searchBox);searchBox.RightToLeft=(ZoneCatalog.IsRightToLeftLanguage(mainForm.AppState.Language)?RightToLeft.Yes:RightToLeft.No);searchBox.KeyDown+=SearchBox_KeyDown;MouseClick+=OnFormMouseClick;
fadeTimer=new System.Windows.Forms.Timer(){Interval=16};fadeTimer.Tick+=FadeTimer_Tick;Shown+=OnFormShown;Disposed+=OnFormDisposed;
// Three places are preloaded so the list is not empty before the first search; two share the same
// country and zone strings.
cities.AddRange(new[]{new City{Name=StringTable.Ha(),Country=StringTable.HB(),Lat=32.0853,Lon=34.7818,Iana=StringTable.Hb()},new City{Name=StringTable.HC(),Country=StringTable.HB(),Lat=31.7683,Lon=35.2137,Iana=StringTable.Hb()},new City{Name=StringTable.Hc(),Country=StringTable.HD(),Lat=51.5074,Lon=-0.1278,Iana=StringTable.Hd()}});
status=Localize(StringTable.HE(),StringTable.He());
}

async Task SearchAsync() {
var query = searchBox.Text.Trim();
// Queries shorter than two characters after trimming are ignored without changing status or the
// version.
if (query.Length < 2) return;
// Taking a new version makes any search still in flight stale: if searches 1 and 2 overlap, only 2
// writes results even when 1 finishes last.
int version = ++searchVersion;
searching = true; status = Localize(StringTable.Tp(), StringTable.TQ()); Invalidate();

try {
// The language is read on the UI thread; only the request and JSON parsing run on the thread pool.
var lang = mainForm.AppState.Language; var result = await Task.Run(() => {
    // This sets the process-wide protocol for every later request made through
    // ServicePointManager, not just this one.
    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
    var request = (HttpWebRequest)WebRequest.Create(StringTable.TO() + Uri.EscapeDataString(query) + StringTable.To() + lang + StringTable.TP());
    // Timeout is in milliseconds, so the request gives up after 12 seconds and the exception lands
    // in the catch block.
    request.Timeout = 12000;
    using (var response = request.GetResponse())
    using (var reader = new StreamReader(response.GetResponseStream()))
        return new JavaScriptSerializer().DeserializeObject(reader.ReadToEnd()) as Dictionary<string, object>;
});
// A stale result, or one arriving after the form is gone, is dropped before the shared list is
// cleared.
if (version != searchVersion || IsDisposed) return;
cities.Clear();
if (result.ContainsKey(StringTable.Tq())) foreach (Dictionary<string, object> feature in (object[])result[StringTable.Tq()]) {
    if (!feature.ContainsKey(StringTable.TR())) continue;
    cities.Add(new City { Name = (string)feature[StringTable.hc()],
        Country = feature.ContainsKey(StringTable.Tr()) ? (string)feature[StringTable.Tr()] : StringTable.CachedString3(),
        Lat = Convert.ToDouble(feature[StringTable.TS()]), Lon = Convert.ToDouble(feature[StringTable.Ts()]), Iana = (string)feature[StringTable.TR()] });
}
status = cities.Count == 0 ? Localize(StringTable.TU(), StringTable.Tu()) : Localize(StringTable.TT(), StringTable.Tt());
} catch (Exception ex) {
Program.LogException(ex);
    // The form can be disposed while the request is running, so the status is only set while it is
    // still alive, and only by the latest search.
    if (!IsDisposed && version == searchVersion) status = Localize(StringTable.TV(), StringTable.Tv());
} finally {
   // Runs on success, failure and stale returns alike; only the latest search clears the searching
   // flag on a live form.
   if (!IsDisposed && version == searchVersion) { searching = false; Invalidate(); }
}
}
/// <summary>
/// Coordinates are stored as invariant text, so a comma-decimal locale still writes 32.0853 rather
/// than 32,0853; if the lookup or refresh throws, the form stays open and shows an error status.
/// </summary>
void SelectCity(City city){
try{mainForm.AppState.Zone=TimeZoneLookup.FindTimeZoneId(city.Iana);mainForm.AppState.City=city.Display;mainForm.AppState.Latitude=city.Lat.ToString(CultureInfo.InvariantCulture);mainForm.AppState.Longitude=city.Lon.ToString(CultureInfo.InvariantCulture);mainForm.RefreshScreens();Close();}
catch(Exception ex){Program.LogException(ex);status=Localize(StringTable.HF(),StringTable.Hf());Invalidate();}
}
protected override void OnPaint(PaintEventArgs args){
// Hit areas are re-added in drawing order: close button, search button, then up to five city rows.
base.OnPaint(args);Graphics g=args.Graphics;IconPainter.ApplyHighQualityRendering(g);hitAreas.Clear();TextPainter.DrawText(g,Localize(StringTable.HG(),StringTable.Hg()),27,19,425,39,22,IconPainter.White,true,false,false,false);
IconPainter.DrawIcon(g,StringTable.CachedString101(),new RectangleF(464,28,18,18),IconPainter.Gray,1.7f);hitAreas.Add(new KeyValuePair<RectangleF,Action>(new RectangleF(451,16,43,43),CloseForm));
TextPainter.FillRoundedRect(g,new RectangleF(26,85,458,54),IconPainter.Card,13);IconPainter.DrawIcon(g,StringTable.fF(),new RectangleF(34,103,17,17),IconPainter.Gray,1.7f);IconPainter.DrawIcon(g,StringTable.CachedString232(),new RectangleF(442,101,22,22),IconPainter.Mint,1.7f);hitAreas.Add(new KeyValuePair<RectangleF,Action>(new RectangleF(422,85,62,54),SearchClicked));
			// While searching, rows are neither drawn nor clickable; rows start at y 187 with a
			// 40-pixel pitch, so the fifth row spans y 347 to 383.
			TextPainter.DrawText(g,status,28,147,455,32,9,IconPainter.Gray,false,false,false,false);if(!searching)for(int i=0;i<cities.Count&&i<5;i++){City place=cities[i];RectangleF box=new RectangleF(26,187+i*40,458,36);
// Hover uses the live cursor position, so the highlight only changes on a repaint such as the ones
// the fade timer triggers.
if(box.Contains(PointToClient(Cursor.Position)))TextPainter.FillRoundedRect(g,box,IconPainter.Card,9);TextPainter.DrawText(g,place.Display,39,box.Y,420,box.Height,11,IconPainter.White,false,false,false,false);hitAreas.Add(new KeyValuePair<RectangleF,Action>(box,()=>SelectCity(place)));}
using(Pen pen=new Pen(IconPainter.Line))using(GraphicsPath frame=TextPainter.CreateRoundedPath(new RectangleF(.5f,.5f,Width-1,Height-1),20))g.DrawPath(pen,frame);
}
/// <summary>
/// SuppressKeyPress keeps Enter from reaching the text box.
/// </summary>
async void SearchBox_KeyDown(object sender,KeyEventArgs e){if(e.KeyCode==Keys.Return){e.SuppressKeyPress=true;await SearchAsync();}if(e.KeyCode==Keys.Escape)Close();}
/// <summary>
/// Iterates a copy because an action can lead to a repaint that rebuilds hitAreas during the loop.
/// </summary>
void OnFormMouseClick(object sender,MouseEventArgs e){foreach(var item in hitAreas.ToArray())if(item.Key.Contains(e.Location)){item.Value();break;}}
/// <summary>
/// Each tick closes a fifth of the remaining gap (0.2, 0.36, 0.488, ...), so opacity approaches 1;
/// the timer runs until disposal and keeps repainting for hover.
/// </summary>
void FadeTimer_Tick(object sender,EventArgs e){fade+=(1f-fade)*.2f;Opacity=Math.Min(1f,fade);Invalidate();}
void OnFormShown(object sender,EventArgs e){fadeTimer.Start();searchBox.Focus();}
void OnFormDisposed(object sender,EventArgs e){fadeTimer.Dispose();}
void CloseForm(){Close();}
async void SearchClicked() {
await SearchAsync();
}
}
/// <summary>
/// Key is what lookups compare, Name the label, and Detail optional extra text defaulting to empty.
/// </summary>
public class ZoneOption{public string Key,Name,Detail;public ZoneOption(string key,string name,string detail = ""){Key=key;Name=name;Detail=detail;}}
public static class ZoneCatalog {
 public static readonly ZoneOption[] Items={new ZoneOption(StringTable.CachedString16(),StringTable.Hh(),StringTable.Hh()),new ZoneOption(StringTable.CachedString6(),StringTable.HI(),StringTable.Hi()),new ZoneOption(StringTable.CachedString18(),StringTable.HJ(),StringTable.Hj()),
new ZoneOption(StringTable.CachedString17(),StringTable.HK(),StringTable.Hk()),new ZoneOption(StringTable.CachedString7(),StringTable.HL(),StringTable.Hl()),new ZoneOption(StringTable.CachedString19(),StringTable.HM(),StringTable.Hm()),new ZoneOption(StringTable.CachedString20(),StringTable.HN(),StringTable.Hn()),new ZoneOption(StringTable.CachedString21(),StringTable.HO(),StringTable.Ho())};
 /// <summary>
 /// Built once when the class is first used; each row holds six translations keyed by source text.
 /// </summary>
 static readonly Dictionary<string,string[]>translations=LoadTranslations();
 /// <summary>
 /// Only lines with exactly seven tab-separated fields are kept, the first as key and six as
 /// translations; a later duplicate key overwrites an earlier one.
 /// </summary>
 static Dictionary<string,string[]>LoadTranslations(){var dictionary=new Dictionary<string,string[]>();using(Stream stream=System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(StringTable.HH()))using(var reader=new StreamReader(stream,Encoding.UTF8)){string line;while((line=reader.ReadLine())!=null){var parts=line.Split('\t');if(parts.Length==7)dictionary[parts[0]]=parts.Skip(1).ToArray();}}return dictionary;}
 public static bool IsKnownZone(string code){return Items.Any(item=>item.Key==code);}
 public static bool IsRightToLeftLanguage(string code){return code==StringTable.CachedString6()||code==StringTable.CachedString18();}
 /// <summary>
 /// Decides at the first strong character: true for one in the Hebrew-through-Arabic-extended block
 /// or the two presentation-form ranges, false at any other letter; leading digits and spaces are
 /// skipped, and "abc" followed by Arabic gives false.
 /// </summary>
 public static bool ContainsRtlScript(string value){if(value==null)return false;foreach(var c in value){if(c>=0x0590&&c<=0x08FF||c>=0xFB1D&&c<=0xFDFF||c>=0xFE70&&c<=0xFEFC)return true;if(char.IsLetter(c))return false;}return false;}
 /// <summary>
 /// Unknown codes fall back to the first option's name.
 /// </summary>
 public static string GetZoneName(string code){var item=Items.FirstOrDefault(option=>option.Key==code);return item==null?StringTable.Hh():item.Name;}
 /// <summary>
 /// One language returns localText directly; six others map by position to the six translation
 /// columns, so this array must follow the resource's column order; other languages, or text with
 /// no row, return the text unchanged.
 /// </summary>
 public static string LocalizeForLanguage(AppSettings settings, string text, string localText){if(settings.Language==StringTable.CachedString6())return localText;int index=Array.IndexOf(new[]{StringTable.CachedString17(),StringTable.CachedString18(),StringTable.CachedString7(),StringTable.CachedString19(),StringTable.CachedString20(),StringTable.CachedString21()},settings.Language);string[]row;return index<0||!translations.TryGetValue(text,out row)?text:row[index];}
}
public static class DisplayDevices {
/// <summary>
/// Mirrors the Win32 DISPLAY_DEVICE layout with Unicode strings; Size must hold the marshaled size
/// before the call.
/// </summary>
[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Unicode)] struct DisplayDeviceInfo{public int Size;[MarshalAs(UnmanagedType.ByValTStr,SizeConst=32)] public string Name;[MarshalAs(UnmanagedType.ByValTStr,SizeConst=128)] public string Description;
public int Flags;[MarshalAs(UnmanagedType.ByValTStr,SizeConst=128)] public string Id;[MarshalAs(UnmanagedType.ByValTStr,SizeConst=128)] public string Key;}
[DllImport("user32.dll",CharSet=CharSet.Unicode)] static extern bool EnumDisplayDevices(string deviceName,uint deviceIndex,ref DisplayDeviceInfo info,uint flags);
/// <summary>
/// WMI returns these names as zero-padded arrays of 16-bit units; zeros are dropped, and anything
/// not such an array gives the fixed fallback string.
/// </summary>
static string ReadWmiString(object value){ushort[] chars=value as ushort[];return chars==null?StringTable.CachedString3():new string(chars.Where(c=>c!=0).Select(c=>(char)c).ToArray());}
public static List<ZoneOption> GetDisplays() {
// WMI failures are swallowed so screens still list with adapter descriptions; the second backslash
// segment of each monitor's instance name becomes its key.
var names=new Dictionary<string,string>(StringComparer.OrdinalIgnoreCase);try{using(var searcher=new ManagementObjectSearcher(StringTable.HP(),StringTable.Hp()))foreach(ManagementObject monitor in searcher.Get()){string friendly=ReadWmiString(monitor[StringTable.HQ()]);if(friendly.Length>0)names[Convert.ToString(monitor[StringTable.Hq()]).Split('\\')[1]]=friendly;}}catch{}
var result=new List<ZoneOption>();foreach(var screen in Screen.AllScreens){
 // Index 0 asks for the monitor on this adapter; its id is searched for a WMI key wrapped in the
 // same delimiter on both sides, and the first match replaces the description.
 string name=StringTable.CachedString3();DisplayDeviceInfo info=new DisplayDeviceInfo{Size=Marshal.SizeOf(typeof(DisplayDeviceInfo))};if(EnumDisplayDevices(screen.DeviceName,0,ref info,0)){name=info.Description;foreach(var item in names)if(info.Id.IndexOf(StringTable.HR()+item.Key+StringTable.HR(),StringComparison.OrdinalIgnoreCase)>=0){name=item.Value;break;}}
 // Blank names fall back to the device name; Detail holds width, height and device name, plus a
 // marker for the primary screen.
 if(string.IsNullOrWhiteSpace(name))name=screen.DeviceName;result.Add(new ZoneOption(screen.DeviceName,name,screen.Bounds.Width+StringTable.Hr()+screen.Bounds.Height+StringTable.dr()+screen.DeviceName+(screen.Primary?StringTable.HS():StringTable.CachedString3())));}
 return result;}
}
}
