/*
 * Two UI helpers driven by the main form. A borderless, rounded overlay fades in, animates a voice
 * level meter and offers toggle, stop, close and help actions. Its timer drives both the fade and
 * the repaint. Each paint rebuilds the list of clickable rectangles, so clicks are resolved
 * against the last drawn layout. A separate speaker plays an alert either as an in-memory two-tone
 * WAV beep or as speech.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Speech.Synthesis;
using System.Text;
using System.Windows.Forms;
using App;
using Localization;
namespace ActionBar
{
public sealed class VoiceOverlayForm:Form
{
readonly App.MainForm mainForm;
/// <summary>
/// 33 ms gives about 30 ticks per second. The timer starts once the form is shown and is disposed
/// with it.
/// </summary>
readonly Timer timer=new Timer{Interval=33};
/// <summary>
/// Searched in insertion order, so the first rectangle that contains the click wins.
/// </summary>
readonly List<KeyValuePair<RectangleF,Action>> hitTargets=new List<KeyValuePair<RectangleF,Action>>();
/// <summary>
/// Both values are smoothed each tick, moving toward 1 and toward the voice level.
/// </summary>
float fade,level;
public VoiceOverlayForm(App.MainForm owner)
{
mainForm=owner;
Text=StringTable.VoiceWindowTitle();
ClientSize=new Size(560,400);
FormBorderStyle=FormBorderStyle.None;
TopMost=false;
ShowInTaskbar=false;
StartPosition=FormStartPosition.CenterParent;
BackColor=IconPainter.Ink;
DoubleBuffered=true;
using(var path=TextPainter.CreateRoundedPath(ClientRectangle,22))
Region=new Region(path);
Opacity=0;
timer.Tick+=OnTimerTick;
Shown+=delegate{timer.Start();};
Disposed+=delegate{timer.Dispose();};
MouseClick+=OnMouseClickHit;
KeyPreview=true;
KeyDown+=OnKeyDownHandler;
}
async void ToggleVoice()
{
// Invalidating after the await is guarded, because the form may have been closed while the call
// was pending.
await mainForm.SetVoiceEnabledAsync(!mainForm.AppState.VoiceEnabled);
if(!IsDisposed)Invalidate();
}
void DrawButton(Graphics graphics,string text,RectangleF bounds,Action action,bool primary=false,bool enabled=true)
{
TextPainter.FillRoundedRect(graphics,bounds,primary?IconPainter.Mint:IconPainter.Card,11);
TextPainter.DrawText(graphics,text,bounds.X,bounds.Y,bounds.Width,bounds.Height,10,primary?IconPainter.Ink:enabled?IconPainter.White:IconPainter.Gray,true,true,false,false);
// Disabled buttons are still drawn but get no click target.
if(enabled)hitTargets.Add(new KeyValuePair<RectangleF,Action>(bounds,action));
}
protected override void OnPaint(PaintEventArgs e)
{
base.OnPaint(e);
Graphics graphics=e.Graphics;
IconPainter.ApplyHighQualityRendering(graphics);
// Cleared before drawing so that targets from an earlier layout cannot fire.
hitTargets.Clear();
IconPainter.DrawIcon(graphics,StringTable.CachedString224(),new RectangleF(31,27,29,29),IconPainter.Mint,1.7f);
TextPainter.DrawText(graphics,StringTable.VoiceHeader(),77,19,415,42,22,IconPainter.White,true,false,false,false);
IconPainter.DrawIcon(graphics,StringTable.CachedString101(),new RectangleF(515,29,16,16),IconPainter.Gray,1.7f);
// The close target is 45×45, larger than the 16 px icon.
hitTargets.Add(new KeyValuePair<RectangleF,Action>(new RectangleF(500,13,45,45),Close));
TextPainter.DrawText(graphics,StringTable.VoiceHeadline(),33,84,490,33,18,IconPainter.White,true,false,false,false);
TextPainter.DrawText(graphics,StringTable.VoiceSubtitle(),33,124,490,33,10,IconPainter.White,false,false,false,false);
TextPainter.DrawText(graphics,StringTable.VoiceDescription(),33,158,494,38,9,IconPainter.Gray,false,false,true,false);
TextPainter.FillRoundedRect(graphics,new RectangleF(33,208,494,66),IconPainter.Card,14);
TextPainter.DrawText(graphics,mainForm.Voice.State.Visible?mainForm.Voice.State.Status:mainForm.Voice.Status,48,214,464,28,9.5f,IconPainter.White,true,false,false,false);
for(int bar=0;bar<35;bar++)
{
// Height is 3 + level·22·(0.25…1). For example, level 1 at a sine peak gives 25, and level 0 gives
// 3. Each bar is centred on y=255.
float height=3+level*22*(.25f+.75f*(float)Math.Abs(Math.Sin(Environment.TickCount/110.0+bar*.66)));
TextPainter.FillRoundedRect(graphics,new RectangleF(53+bar*13,255-height/2,4,height),mainForm.Voice.Enabled?IconPainter.Mint:IconPainter.Gray,2);
}
DrawButton(graphics,mainForm.Voice.Starting?StringTable.VoiceStartingLabel():mainForm.Voice.Enabled?StringTable.VoiceDisableLabel():StringTable.VoiceEnableLabel(),new RectangleF(33,292,241,43),()=>ToggleVoice(),true);
DrawButton(graphics,StringTable.VoiceStopLabel(),new RectangleF(286,292,241,43),()=>StopVoice(),false,mainForm.Voice.Enabled&&!mainForm.Voice.Starting);
TextPainter.DrawText(graphics,StringTable.VoiceFooterLink(),33,348,494,26,8.5f,IconPainter.Gray,false,true,false,false);
hitTargets.Add(new KeyValuePair<RectangleF,Action>(new RectangleF(33,346,494,29), ()=>Program.OpenUrl(StringTable.VoiceHelpUrl())));
using(var pen=new Pen(IconPainter.Line))
using(var path=TextPainter.CreateRoundedPath(new RectangleF(.5f,.5f,Width-1,Height-1),22))
graphics.DrawPath(pen,path);
}
void OnTimerTick(object sender,EventArgs e)
{
// Closes 22% of the gap each tick, so fade goes 0, .22, .39 and so on toward 1.
fade+=(1-fade)*.22f;
Opacity=Math.Min(1,fade);
// Level closes 35% of the gap to the voice level each tick, which damps jitter.
level+=(mainForm.Voice.Level-level)*.35f;
Invalidate();
}
void OnMouseClickHit(object sender,MouseEventArgs e)
{
// Loops over a copy, so the list may change while an action runs.
foreach(var target in hitTargets.ToArray())
if(target.Key.Contains(e.Location))
{
target.Value();
return;
}
}
void OnKeyDownHandler(object sender,KeyEventArgs e)
{
if(e.KeyCode==Keys.Escape)Close();
}
void StopVoice()
{
if(mainForm.Voice.Enabled)mainForm.Voice.Stop();
}
}
public sealed class AlertSpeaker:IDisposable
{
SpeechSynthesizer synthesizer;
System.Media.SoundPlayer player;
MemoryStream waveStream;
public void Speak(string mode,int volume)
{
// Any earlier beep or speech is stopped before a new one starts.
StopAll();
// Clamped to 0–100, so 150 becomes 100 and a negative value becomes 0, which then returns
// silently.
volume=Math.Max(0,Math.Min(100,volume));
if(mode==StringTable.AlertSoundNone()||volume==0)
return;
if(mode==StringTable.AlertSoundBeep())
{
if(player!=null)player.Dispose();
if(waveStream!=null)waveStream.Dispose();
waveStream=new MemoryStream();
// leaveOpen is true so the stream stays usable by the player after the writer is disposed.
using(var writer=new BinaryWriter(waveStream,Encoding.UTF8,true))
{
writer.Write(Encoding.ASCII.GetBytes(StringTable.RiffTag()));
// RIFF size 44136 = 36 header bytes + 44100 data bytes.
writer.Write(44136);
writer.Write(Encoding.ASCII.GetBytes(StringTable.WaveFmtTag()));
writer.Write(16);
writer.Write((short)1);
writer.Write((short)1);
// Mono 16-bit at 22050 Hz: byte rate 44100 and block align 2. One second of samples gives 44100
// data bytes.
writer.Write(22050);
writer.Write(44100);
writer.Write((short)2);
writer.Write((short)16);
writer.Write(Encoding.ASCII.GetBytes(StringTable.DataTag()));
writer.Write(44100);
for(int sample=0;sample<22050;sample++)
{
double t=sample/22050.0;
// The first 0.28 s plays 880 Hz, then 1320 Hz with its time restarted at zero.
double toneTime=t<.28?t:t-.28;
double frequency=t<.28?880:1320;
// A 12 ms linear attack, then exponential decay at rate 9 per second.
double envelope=Math.Min(1,toneTime/.012)*Math.Exp(-toneTime*9);
// Peak amplitude 11000 is scaled by volume, so volume 50 peaks at 5500.
writer.Write((short)(Math.Sin(2*Math.PI*frequency*toneTime)*envelope*11000*volume/100));
}
}
waveStream.Position=0;
player=new System.Media.SoundPlayer(waveStream);
player.Play();
return;
}
// Created once and reused. It selects the first enabled voice whose language matches, otherwise it
// keeps the default voice.
if(synthesizer==null)
{
synthesizer=new SpeechSynthesizer();
foreach(var voice in synthesizer.GetInstalledVoices())
if(voice.Enabled&&voice.VoiceInfo.Culture.TwoLetterISOLanguageName==StringTable.CachedString16())
{
synthesizer.SelectVoice(voice.VoiceInfo.Name);
break;
}
}
synthesizer.SpeakAsyncCancelAll();
synthesizer.Volume=volume;
synthesizer.SpeakAsync(StringTable.AlertSpeechText());
}
public void StopAll()
{
// Exceptions from stopping are swallowed, so StopAll never throws from these calls.
if(player!=null)try
{
player.Stop();
}
catch
{
}
if(synthesizer!=null)try
{
synthesizer.SpeakAsyncCancelAll();
}
catch
{
}
}
public void Dispose()
{
if(player!=null)player.Dispose();
if(waveStream!=null)waveStream.Dispose();
if(synthesizer!=null)
{
synthesizer.SpeakAsyncCancelAll();
synthesizer.Dispose();
}
}
}
}
