/*
 * Builds and checks the set of spoken commands, launches an executable with an optional web
 * address, edits custom commands, plays a synthesized chime and turns recognition results into
 * actions. CommandSupport merges loaded, built-in and user commands and filters user entries.
 * SettingsForm edits the command list in the main form's AppState, then saves it and restarts
 * recognition through mainForm.Voice. ListeningSession keeps clock-based deadlines under one lock
 * and classifies each recognized phrase as none, cancel, wake or a command using confidence
 * thresholds. ShellLauncher first resolves the executable, then builds its start info.
 */
using System.Diagnostics; using System.IO; using System.Linq; using System.Media; using System.Text.RegularExpressions; using App; using Localization; using Microsoft.Win32;
namespace ActionBar {
/// <summary>
/// Any group other than the first three gets the fourth title and hint. NormalizePhrase splits only
/// on the space character, so "  Open   Mail " becomes lowercase words joined by the Es()
/// separator, and null is treated as CachedString3(). IsValidCommand checks the raw phrase for
/// length 2 to 70 and the pattern, and rejects reserved phrases, including several wake phrases and
/// the cancel phrase. A Kv() target must be an absolute hK() URI without user info. A kE() target
/// must be a rooted, existing file with the ke() extension. Any other kind is rejected.
/// </summary>
public static class CommandSupport{public static string GroupTitle(string group)=>group==StringTable.Fs()?StringTable.Kx():group==StringTable.FT()?StringTable.KX():group==StringTable.CachedString347()?StringTable.Kw():StringTable.KW(); public static string GroupHint(string group)=>group==StringTable.Fs()?StringTable.Kz():group==StringTable.FT()?StringTable.KZ():group==StringTable.CachedString347()?StringTable.Ky():StringTable.KY(); public static string NormalizePhrase(string phrase)=>string.Join(StringTable.Es(),(phrase??StringTable.CachedString3()).Trim().ToLowerInvariant().Split(new[]{' '},System.StringSplitOptions.RemoveEmptyEntries)); public static bool IsValidCommand(VoiceCommand command){if(command==null||command.Phrase==null||command.Phrase.Length<2||command.Phrase.Length>70||!Regex.IsMatch(command.Phrase,StringTable.kA())||new[]{StringTable.ka(),StringTable.kB(),StringTable.kb(),StringTable.kC(),StringTable.kc()}.Contains(NormalizePhrase(command.Phrase))||NormalizePhrase(command.Phrase).StartsWith(StringTable.kD())||NormalizePhrase(command.Phrase).StartsWith(StringTable.kd())) return false; if(command.Kind==StringTable.Kv()) return System.Uri.TryCreate(command.Target,System.UriKind.Absolute,out System.Uri uri)&&uri.Scheme==StringTable.hK()&&string.IsNullOrEmpty(uri.UserInfo); return command.Kind==StringTable.kE()&&System.IO.Path.IsPathRooted(command.Target??StringTable.CachedString3())&&File.Exists(command.Target)&&string.Equals(Path.GetExtension(command.Target),StringTable.ke(),System.StringComparison.OrdinalIgnoreCase);}
/// <summary>
/// Starts from VoiceCommands.LoadCommands(). A null VoiceGroups enables only the Fs() and FT()
/// groups. In the FT() group, each site yields phrase kn()+site+kO() and target IG()+host+Ei(). The
/// host is a fixed string for two sites and site+ko() for the rest.
/// </summary>
public static readonly string[] Groups={StringTable.Fs(),StringTable.FT(),StringTable.CachedString347(),StringTable.kt()}; public static System.Collections.Generic.List<VoiceCommand> BuildCommandList(AppSettings settings){var list=VoiceCommands.LoadCommands();var groups=settings.VoiceGroups??new System.Collections.Generic.List<string>{StringTable.Fs(),StringTable.FT()};System.Action<string,string,string>add=(phrase,kind,target)=>list.Add(new VoiceCommand(phrase,kind,target));if(groups.Contains(StringTable.Fs())){add(StringTable.kF(),StringTable.CachedString71(),StringTable.CachedString3());add(StringTable.kf(),StringTable.CachedString71(),StringTable.CachedString3());add(StringTable.kG(),StringTable.kg(),StringTable.kH());add(StringTable.kh(),StringTable.kg(),StringTable.kI());add(StringTable.ki(),StringTable.kg(),StringTable.kJ());add(StringTable.kj(),StringTable.kK(),StringTable.kk());add(StringTable.kL(),StringTable.kK(),StringTable.kl());}if(groups.Contains(StringTable.FT())) foreach(var site in new[]{StringTable.CachedString252(),StringTable.kM(),StringTable.CachedString349(),StringTable.eu(),StringTable.CachedString348(),StringTable.km(),StringTable.kN()}) add(StringTable.kn()+site+StringTable.kO(),StringTable.Kv(),StringTable.IG()+(site==StringTable.CachedString252()?StringTable.jc():site==StringTable.kM()?StringTable.kP():site+StringTable.ko())+StringTable.Ei());if(groups.Contains(StringTable.CachedString347())) foreach(var phrase in new[]{StringTable.kp(),StringTable.kQ(),StringTable.kq(),StringTable.kR(),StringTable.kr(),StringTable.kS(),StringTable.ks(),StringTable.kT()}) add(phrase,StringTable.CachedString347(),phrase); if(groups.Contains(StringTable.kt())) foreach(var phrase in new[]{StringTable.kU(),StringTable.ku(),StringTable.kV(),StringTable.kv(),StringTable.kW(),StringTable.kw()}) add(phrase,StringTable.kX(),phrase);
 // Invalid custom entries are skipped without notice. A valid one first removes every command with
 // the same normalized phrase, built-in or earlier custom, so the last custom entry wins. Because
 // files are checked when the list is built, a custom command whose file has since been deleted
 // drops out.
 foreach(var custom in settings.VoiceCommands??new System.Collections.Generic.List<VoiceCommand>()) if(IsValidCommand(custom)){list.RemoveAll(x=>NormalizePhrase(x.Phrase)==NormalizePhrase(custom.Phrase)); list.Add(new VoiceCommand(NormalizePhrase(custom.Phrase),custom.Kind,custom.Target));} return list;}}
/// <summary>
/// FindExecutable reads the default value of key kx() under the current user, then the local
/// machine, and strips surrounding quotes. It then tries the same four-part path under three
/// standard folders and throws if nothing exists. CreateStartInfo applies the Kv() URL rule from
/// IsValidCommand. A null url yields only the LB() arguments, and a URL is re-serialized through
/// AbsoluteUri.
/// </summary>
public static class ShellLauncher{ public static string FindExecutable(){foreach(var root in new[]{Registry.CurrentUser,Registry.LocalMachine}){using(var key=root.OpenSubKey(StringTable.kx())){var value=(key?.GetValue(null) as string); if(!string.IsNullOrEmpty(value)&&File.Exists(value.Trim('"')))return value.Trim('"');}} foreach(var folder in new[]{System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles),System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86),System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)}){ var candidate=Path.Combine(folder,StringTable.kY(),StringTable.ky(),StringTable.kZ(),StringTable.kz()); if(File.Exists(candidate))return candidate;} throw new System.InvalidOperationException(StringTable.LA());} public static ProcessStartInfo CreateStartInfo(string browser,string url=null){if(url!=null&&(!System.Uri.TryCreate(url,System.UriKind.Absolute,out System.Uri uri)||uri.Scheme!=StringTable.hK()||!string.IsNullOrEmpty(uri.UserInfo)))throw new System.ArgumentException(StringTable.La()); return new ProcessStartInfo(browser,StringTable.LB()+(url==null?StringTable.CachedString3():StringTable.Lb()+(new System.Uri(url)).AbsoluteUri+StringTable.FR())){UseShellExecute=true};} public static void Open(string url=null)=>Process.Start(CreateStartInfo(FindExecutable(),url));}
public sealed class SettingsForm:System.Windows.Forms.Form{private readonly App.MainForm mainForm; private readonly System.Windows.Forms.TextBox phraseBox,targetBox; private readonly System.Windows.Forms.ComboBox kindBox; private readonly System.Windows.Forms.ListBox commandList; private readonly System.Windows.Forms.Label statusLabel;
/// <summary>
/// kindBox index 0 means a Kv() URL target and index 1 a kE() file target; AddCommand and Browse
/// rely on this order. RefreshList runs last, after commandList exists.
/// </summary>
public SettingsForm(App.MainForm form){mainForm=form;Text=StringTable.LC();ClientSize=new System.Drawing.Size(570,530);BackColor=IconPainter.Ink;ForeColor=IconPainter.White;Font=new System.Drawing.Font(TextPainter.FontName,10F);FormBorderStyle=System.Windows.Forms.FormBorderStyle.FixedDialog;MaximizeBox=MinimizeBox=false;ShowInTaskbar=false;TopMost=false;StartPosition=System.Windows.Forms.FormStartPosition.CenterParent;AddLabel(StringTable.Lc(),26,20,22F,true);AddLabel(StringTable.LD(),28,78,10F);phraseBox=AddTextBox(28,104,510);phraseBox.Text=StringTable.Ld();kindBox=new System.Windows.Forms.ComboBox{Left=28,Top=151,Width=180,DropDownStyle=System.Windows.Forms.ComboBoxStyle.DropDownList,BackColor=IconPainter.Card,ForeColor=IconPainter.White};kindBox.Items.AddRange(new object[]{StringTable.LE(),StringTable.kZ()});kindBox.SelectedIndex=0;Controls.Add(kindBox);targetBox=AddTextBox(28,208,412);targetBox.Text=StringTable.IG();AddButton(StringTable.Le(),448,204,90,new System.Action(Browse));AddLabel(StringTable.LF(),28,184,9F);statusLabel=AddLabel(StringTable.Lf(),28,248,9F);AddButton(StringTable.LG(),28,282,510,new System.Action(AddCommand));commandList= new System.Windows.Forms.ListBox{Left=28,Top=337,Width=510,Height=120,BackColor=IconPainter.Card,ForeColor=IconPainter.White,BorderStyle=System.Windows.Forms.BorderStyle.None};Controls.Add(commandList);AddButton(StringTable.Lg(),28,475,248,new System.Action(RemoveSelected));AddButton(StringTable.LH(),290,475,248,new System.Action(CloseForm));RefreshList();}
private System.Windows.Forms.TextBox AddTextBox(int left,int top,int width){var box=new System.Windows.Forms.TextBox{Left=left,Top=top,Width=width,BackColor=IconPainter.Card,ForeColor=IconPainter.White,BorderStyle=System.Windows.Forms.BorderStyle.FixedSingle,Font=new System.Drawing.Font(TextPainter.FontName,12F)};Controls.Add(box);return box;}
private System.Windows.Forms.Label AddLabel(string text,int left,int top,float size,bool bold=false){var label=new System.Windows.Forms.Label{Text=text,Left=left,Top=top,Width=520,Height=32,Font=new System.Drawing.Font(TextPainter.FontName,size,bold?System.Drawing.FontStyle.Bold:System.Drawing.FontStyle.Regular),ForeColor=bold?IconPainter.White:IconPainter.Gray};Controls.Add(label);return label;}
/// <summary>
/// Each button calls its action on every click, and the handler stays attached for the life of the
/// form.
/// </summary>
private System.Windows.Forms.Button AddButton(string text,int left,int top,int width,System.Action action){var button=new System.Windows.Forms.Button{Text=text,Left=left,Top=top,Width=width,Height=35,FlatStyle=System.Windows.Forms.FlatStyle.Flat,BackColor=IconPainter.Card,ForeColor=IconPainter.Mint};button.FlatAppearance.BorderSize=0;button.Click+=(sender,e)=>action();Controls.Add(button);return button;}
/// <summary>
/// The phrase is normalized before validation, so the 2-to-70 length check applies to the
/// normalized text. It is refused if any command in the fully built list, built-in or custom,
/// already has that exact phrase. Only then is it stored and the settings saved.
/// </summary>
private void AddCommand(){var command=new VoiceCommand(CommandSupport.NormalizePhrase(phraseBox.Text),kindBox.SelectedIndex==0?StringTable.Kv():StringTable.kE(),targetBox.Text.Trim());if(!CommandSupport.IsValidCommand(command)){statusLabel.Text=StringTable.Lh();return;}if(CommandSupport.BuildCommandList(mainForm.AppState).Any(x=>x.Phrase==command.Phrase)){statusLabel.Text=StringTable.LI();return;}mainForm.AppState.VoiceCommands.RemoveAll(x=>CommandSupport.NormalizePhrase(x.Phrase)==command.Phrase);mainForm.AppState.VoiceCommands.Add(command);Reload();statusLabel.Text=StringTable.Li()+command.Phrase+StringTable.LJ();}
/// <summary>
/// Saves before restarting recognition, so the restarted voice engine can use the updated list. All
/// controls stay disabled until StartAsync finishes. They are re-enabled only if the form was not
/// closed in the meantime.
/// </summary>
private async void Reload(){mainForm.SaveSettings();RefreshList();foreach(System.Windows.Forms.Control control in Controls)control.Enabled=false;try{await mainForm.Voice.StartAsync();}finally{if(!IsDisposed)foreach(System.Windows.Forms.Control control in Controls)control.Enabled=true;}}
/// <summary>
/// Creates the list if it is null, so AddCommand and RemoveSelected can use it. List rows follow
/// VoiceCommands in order, so a row index is also an index into VoiceCommands.
/// </summary>
private void RefreshList(){if(mainForm.AppState.VoiceCommands==null)mainForm.AppState.VoiceCommands=new System.Collections.Generic.List<VoiceCommand>();commandList.Items.Clear();foreach(VoiceCommand command in mainForm.AppState.VoiceCommands)commandList.Items.Add(command.Phrase+StringTable.Lj()+command.Target);}
/// <summary>
/// Choosing a file also switches the kind to index 1, so the command is validated as a file target.
/// </summary>
private void Browse(){var dialog=new System.Windows.Forms.OpenFileDialog{Filter=StringTable.LK(),CheckFileExists=true};try{if(dialog.ShowDialog(this)==System.Windows.Forms.DialogResult.OK){kindBox.SelectedIndex=1;targetBox.Text=dialog.FileName;}}finally{if(dialog!=null)dialog.Dispose();}}
/// <summary>
/// An index of -1 means no row is selected. Otherwise the row index removes the matching stored
/// command, as set up by RefreshList.
/// </summary>
private void RemoveSelected(){int index=commandList.SelectedIndex;if(index<0)return;mainForm.AppState.VoiceCommands.RemoveAt(index);Reload();}private void CloseForm() { Close(); }}
/// <summary>
/// Writes a 16-bit, mono, 22050 Hz PCM wave into memory. The byte rate is 22050×2=44100. The data
/// holds 8379 samples, 16758 bytes and about 0.38 s, and the size field 16794 is that plus 36.
/// Instantaneous frequency rises as 620+420t Hz, from 620 to about 780, plus a 930 Hz partial. The
/// sine envelope falls to zero at 0.38 s and decays by exp(-4t). Peak |v| is 0.9, so samples stay
/// within ±9450 and fit in a short. Play ignores every exception.
/// </summary>
internal sealed class ChimePlayer:System.IDisposable{private readonly System.Media.SoundPlayer player;private readonly System.IO.MemoryStream stream=new System.IO.MemoryStream();public ChimePlayer(){using(var writer=new System.IO.BinaryWriter(stream,System.Text.Encoding.ASCII,true)){writer.Write(System.Text.Encoding.ASCII.GetBytes(StringTable.dX()));writer.Write(16794);writer.Write(System.Text.Encoding.ASCII.GetBytes(StringTable.dx()));writer.Write(16);writer.Write((short)1);writer.Write((short)1);writer.Write(22050);writer.Write(44100);writer.Write((short)2);writer.Write((short)16);writer.Write(System.Text.Encoding.ASCII.GetBytes(StringTable.dY()));writer.Write(16758);for(int i=0;i<8379;i++){double t=(double)i/22050,env=System.Math.Sin(System.Math.PI*t/.38)*System.Math.Exp(-t*4),v=System.Math.Sin(2*System.Math.PI*(620*t+210*t*t))*.65+System.Math.Sin(2*System.Math.PI*930*t)*.25;writer.Write((short)(v*env*10500));}}stream.Position=0;player=new System.Media.SoundPlayer(stream);player.Load();}public void Play(){try{player.Play();}catch{}}public void Dispose(){player.Stop();player.Dispose();stream.Dispose();}}
/// <summary>
/// Computed once when the type is first used. It is false if no recognizer is installed or the
/// query throws.
/// </summary>
public static class AudioSupport{public static readonly bool Available=HasRecognizer(); private static bool HasRecognizer(){try{return System.Speech.Recognition.SpeechRecognitionEngine.InstalledRecognizers().Count>0;}catch{return false;}}}
/// <summary>
/// Every mutable field below is read and written only inside lock(sync).
/// </summary>
public sealed class ListeningSession{public static readonly string[] WakePhrases={StringTable.ka(),StringTable.kB(),StringTable.LN(),StringTable.Ln(),StringTable.LO(),StringTable.kb(),StringTable.kC(),StringTable.Lo(),StringTable.LP(),StringTable.Lp()};private readonly object sync=new object();
 /// <summary>
 /// sessionEnd caps how far listening can be extended. statusUntil keeps a status visible after
 /// listening ends. lastWake spaces out repeated wake triggers. Commands is a public field that
 /// starts from default settings and can be replaced.
 /// </summary>
 private readonly System.Func<System.DateTime>clock;private System.DateTime listenUntil,statusUntil,lastWake,sessionEnd; public System.Collections.Generic.List<VoiceCommand>Commands=CommandSupport.BuildCommandList(new AppSettings());public VoiceCommand LastCommand;private string status=StringTable.Lk();
 /// <summary>
 /// The clock defaults to UtcNow, and any other supplied clock must use the same time base. Status
 /// falls back to Lk() once both deadlines have passed.
 /// </summary>
 public ListeningSession(System.Func<System.DateTime>clock=null){this.clock=clock??(()=>System.DateTime.UtcNow);} public bool Listening{get{lock(sync)return clock()<listenUntil;}} public bool Visible{get{lock(sync)return clock()<listenUntil||clock()<statusUntil;}} public string Status{get{lock(sync)return clock()<listenUntil? status :clock()<statusUntil? status :StringTable.Lk();}} public static bool IsWakePhrase(string text)=>WakePhrases.Contains(CommandSupport.NormalizePhrase(text));
 /// <summary>
 /// Opens a 12 s listening window inside a 30 s session limit and clears any lingering status.
 /// </summary>
 public void StartSession(){lock(sync){sessionEnd=clock().AddSeconds(30);listenUntil=clock().AddSeconds(12);statusUntil=System.DateTime.MinValue;status=StringTable.LL();}}
 /// <summary>
 /// Only extends a window that is still open. For example, a session started at 0 s and extended at
 /// 25 s ends at min(37, 30)=30 s.
 /// </summary>
 public void ExtendListening(){lock(sync){if(clock()>=listenUntil)return;var hard=clock().AddSeconds(12);listenUntil=hard<sessionEnd?hard:sessionEnd;}}
 public void KeepAlive(){lock(sync){if(clock()>=listenUntil)return;ExtendListening();status=StringTable.Ll();}}
 /// <summary>
 /// Ends listening at once and shows the text for the given number of seconds.
 /// </summary>
 public void ShowStatus(string text,int seconds=10){lock(sync){listenUntil=System.DateTime.MinValue;status=text;statusUntil=clock().AddSeconds(seconds);}}
 public void StopSession(){lock(sync){listenUntil=statusUntil=System.DateTime.MinValue;status=StringTable.Lk();}}
 /// <summary>
 /// Confidence must be at least 0.35 while listening and 0.52 otherwise. The cancel phrase counts
 /// only while listening. A wake phrase always needs 0.52 and is ignored within 1200 ms of the
 /// previous wake.
 /// </summary>
 public RecognitionResult Interpret(string phrase,float confidence){lock(sync){bool wake=clock()<listenUntil; if(confidence<(wake?.35f:.52f))return RecognitionResult.None; var text=CommandSupport.NormalizePhrase(phrase); if(text==StringTable.kc()){if(clock()>=listenUntil)return RecognitionResult.None;listenUntil=System.DateTime.MinValue;status=StringTable.LM();statusUntil=clock().AddSeconds(1);return RecognitionResult.Cancel;} if(IsWakePhrase(text)){if(confidence<.52f||(clock()-lastWake).TotalMilliseconds<1200)return RecognitionResult.None;lastWake=clock();StartSession();return RecognitionResult.Wake;}
   // Longer wake phrases are tried first, so a wake phrase that is a prefix of another cannot cut
   // the longer one short. The phrase plus separator is removed and the rest is matched as a
   // command.
   bool wakeAfter=false; foreach(var wakePhrase in WakePhrases.OrderByDescending(x=>x.Length).Select(x=>x+StringTable.Es())) if(text.StartsWith(wakePhrase)){wakeAfter=true;text=text.Substring(wakePhrase.Length);break;}
   // A command needs a leading wake phrase or an open window. It must also pass 0.35 while
   // listening and 0.70 otherwise. For example, "wake + command" at 0.6 while idle is rejected. A
   // match closes listening and shows the phrase for 2 s. CachedString71() commands return Google
   // and others return Command.
   var command=Commands.FirstOrDefault(x=>x.Phrase==text); if(command!=null&&(wakeAfter||clock()<listenUntil)&&confidence>=(wake?.35f:.70f)){LastCommand=command;listenUntil=System.DateTime.MinValue;status=StringTable.Lm()+command.Phrase;statusUntil=clock().AddSeconds(2);return command.Kind==StringTable.CachedString71()?RecognitionResult.Google:RecognitionResult.Command;}
   return RecognitionResult.None;}}
}
}
