using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web.Script.Serialization;
using ActionBar;
using App;
using App.Core;
using Localization;
using Xunit;

public class SettingsAndJsonTests
{
    [Fact]
    public void SettingsSavedAreLoadedBack()
    {
        var settings = AppSettings.Load();
        settings.City = "Testville";
        settings.ObsPort = 4460;
        settings.Files.Add("/tmp/pinned.txt");
        settings.Keybinds["capture"] = new[] { 17, 65 };
        settings.Save();
        var loaded = AppSettings.Load();
        Assert.Equal("Testville", loaded.City);
        Assert.Equal(4460, loaded.ObsPort);
        Assert.Contains("/tmp/pinned.txt", loaded.Files);
        Assert.Equal(new[] { 17, 65 }, loaded.Keybinds["capture"]);
    }

    [Fact]
    public void JsonReaderReadsNestedValuesAndToleratesMissingKeys()
    {
        // The list holds a bare number between two objects; GetObjectList must skip it, so only
        // ids 1 and 3 come back.
        var data = JsonReader.ParseDictionary("{\"user\":{\"name\":\"Ada\",\"age\":36},\"items\":[{\"id\":1},2,{\"id\":3}]}");
        Assert.Equal("Ada", JsonReader.GetString(JsonReader.GetObject(data, "user"), "name"));
        // A numeric value is read back as its text, so 36 gives "36".
        Assert.Equal("36", JsonReader.GetString(JsonReader.GetObject(data, "user"), "age"));
        Assert.Equal(new[] { "1", "3" }, JsonReader.GetObjectList(data, "items").Select(item => JsonReader.GetString(item, "id")));
        // Missing keys give "" and null, and a key holding an object rather than a list gives an
        // empty list, never an exception.
        Assert.Equal("", JsonReader.GetString(data, "missing"));
        Assert.Null(JsonReader.GetObject(data, "missing"));
        Assert.Empty(JsonReader.GetObjectList(data, "user"));
    }

    [Fact]
    public void ObsMessagesUseTheProtocolFieldNames()
    {
        var json = new JavaScriptSerializer().Serialize(new OperationPair<int, RequestEnvelope<string, string, SceneNameHolder<string>>>(6,
            new RequestEnvelope<string, string, SceneNameHolder<string>>("SetCurrentProgramScene", "7", new SceneNameHolder<string>("Live"))));
        // The whole text is compared, so renaming or reordering a property of these generic types
        // fails here.
        Assert.Equal("{\"op\":6,\"d\":{\"requestType\":\"SetCurrentProgramScene\",\"requestId\":\"7\",\"requestData\":{\"sceneName\":\"Live\"}}}", json);
        Assert.Equal("{}", new JavaScriptSerializer().Serialize(new EmptyMarker()));
    }
}

public class UpdateFeedTests
{
    [Fact]
    public void SignedManifestIsRefusedWhenItsSignatureFailsOrItIsTooLarge()
    {
        var payload = Encoding.UTF8.GetBytes("{\"version\":\"9.0.0.0\"}");
        byte[] signature;
        // The key is made here, so the signature should not verify; any exception type is accepted
        // for that case.
        using (var other = new RSACryptoServiceProvider(3072)) signature = other.SignData(payload, CryptoConfig.MapNameToOID("SHA256"));
        var envelope = new JavaScriptSerializer().Serialize(new SignedPayload { payload = Convert.ToBase64String(payload), signature = Convert.ToBase64String(signature) });
        Assert.ThrowsAny<Exception>(() => UpdateManager.ParseSignedManifest(envelope));
        // Forty thousand spaces of padding must be refused as too large with InvalidDataException.
        Assert.Throws<InvalidDataException>(() => UpdateManager.ParseSignedManifest(new string(' ', 40000) + envelope));
        // A 16-byte signature must also give InvalidDataException, whatever verification itself
        // would throw.
        var shortSignature = new JavaScriptSerializer().Serialize(new SignedPayload { payload = Convert.ToBase64String(payload), signature = Convert.ToBase64String(new byte[16]) });
        Assert.Throws<InvalidDataException>(() => UpdateManager.ParseSignedManifest(shortSignature));
    }

    [Fact]
    public void UpdateCheckAnnouncesOnlyANewerReleaseOnce()
    {
        // The offers are: no release, one older than the running 2.0, a newer one, then that same
        // one again.
        var offered = new Queue<UpdatePackage>(new[] { null, new UpdatePackage { version = "1.0.0.0" }, new UpdatePackage { version = "2.1.0.0" }, new UpdatePackage { version = "2.1.0.0" } });
        var announced = new List<string>();
        var start = DateTime.UtcNow;
        var checker = new UpdateChecker(new Version(2, 0), () => System.Threading.Tasks.Task.FromResult(offered.Dequeue()), start, TimeSpan.FromMinutes(1));
        checker.Updated += release => announced.Add(release.version);
        // A check at the start time is not yet due and must take no offer, as the count of 4
        // shows.
        checker.CheckAsync(start).Wait();
        Assert.Equal(4, offered.Count);
        for (int minute = 1; minute <= 4; minute++) checker.CheckAsync(start.AddMinutes(minute)).Wait();
        Assert.Equal(new[] { "2.1.0.0" }, announced);
        Assert.Equal("2.1.0.0", checker.Latest.version);
    }

    [Fact]
    public void RelaunchKeepsOnlyAllowedSwitchesOnceEach()
    {
        // Unknown switches and repeats are dropped and the first order is kept.
        var kept = UpdateManager.FilterArguments(new[] { StringTable.dN(), "--evil", StringTable.rz(), StringTable.dN(), StringTable.Fj() });
        Assert.Equal(new[] { StringTable.dN(), StringTable.rz(), StringTable.Fj() }, kept);
        Assert.Empty(UpdateManager.FilterArguments(null));
    }
}

public class FocusTests
{
    [Fact]
    public void CountdownRunsDownToZeroAndItsTimeCanBeShown()
    {
        // With no End set, Remaining is Left; once End is set it counts down to End and never goes
        // below zero.
        var focus = new App.LiveMonitor.CountdownState(25) { Left = 90 };
        Assert.Equal(90, focus.Remaining);
        focus.End = DateTime.UtcNow.AddSeconds(60);
        // The range allows for time passing since End was set.
        Assert.InRange(focus.Remaining, 58, 60);
        focus.End = DateTime.UtcNow.AddSeconds(-1);
        Assert.Equal(0, focus.Remaining);
        // Zero minutes and seconds written in the program's own number format read as that format.
        Assert.Equal(StringTable.CachedString337() + StringTable.CachedString338() + StringTable.CachedString337(), App.MainForm.FormatDuration(focus.Remaining));
    }
}

public class NowPlayingTests
{
    [Fact]
    public async System.Threading.Tasks.Task MediaLinkReportsThePlayingTrackAndPausesIt()
    {
        // A unique file, so separate runs never share sessions.
        string sessions = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        File.WriteAllText(sessions, "[{\"appId\":\"Example." + StringTable.CachedString347() + "\",\"title\":\"Song\",\"artist\":\"Singer\",\"status\":\"Playing\",\"position\":5,\"end\":200}]");
        // Set before the monitor is made, so the sessions are read from this file.
        Environment.SetEnvironmentVariable("MEDIA_SESSIONS_FILE", sessions);
        var media = new MediaSessionMonitor();
        media.SetEnabled(true);
        await media.RefreshAsync();
        Assert.Equal("Song", media.State.Title);
        Assert.Equal("Singer", media.State.Artist);
        Assert.True(media.State.Playing);
        // Command 0 on a playing session must write Paused back to the file.
        await media.SendCommandAsync(0);
        Assert.Contains("\"status\":\"Paused\"", File.ReadAllText(sessions));
    }
}

public class ChatAlertTests
{
    [Fact]
    public void ANotificationKeepsItsWholeTextBesideItsSummary()
    {
        // Six words, so the summary Body differs from the text while FullBody keeps all of it.
        string text = string.Join(StringTable.IB(), new[] { "one", "two", "three", "four", "five", "six" });
        using (var pipe = new App.LiveMonitor.ChatPipeServer(Guid.NewGuid().ToString()))
        {
            pipe.HandleMessage(new JavaScriptSerializer().Serialize(new Dictionary<string, object> {
                [StringTable.DiscordKeyType()] = StringTable.DiscordTypeNotification(),
                [StringTable.CachedString13()] = StringTable.DiscordPathPattern() + "1",
                [StringTable.DiscordKeyChannel()] = StringTable.DiscordPathPattern() + "2",
                [StringTable.DiscordKeyName()] = "Ada",
                [StringTable.DiscordKeyBody()] = text,
                [StringTable.DiscordKeyTime()] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }));
            var notice = pipe.TakeNotification();
            Assert.Equal(text, notice.FullBody);
            Assert.NotEqual(text, notice.Body);
        }
    }

    [Fact]
    public void AFullChatListKeepsEveryNewChatOfOneMerge()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // Every old chat is at least a minute older than now and each has a distinct time, so the
        // oldest are well defined.
        var settings = new AppSettings { DiscordChats = Enumerable.Range(0, 500).Select(i => new App.LiveMonitor.Chat { Id = StringTable.DiscordPathPattern() + i, Name = "Old", LastActivity = now - 60000 - i }).ToList() };
        var fresh = new[] { "new1", "new2" }.Select(id => new App.LiveMonitor.Chat { Id = StringTable.DiscordPathPattern() + id, Name = "New", LastActivity = now }).ToList();
        // The list stays at 500, so old chats must give way to both new ones.
        Assert.True(App.LiveMonitor.ChatStore.MergeChats(settings, fresh));
        Assert.Equal(500, settings.DiscordChats.Count);
        Assert.All(fresh, chat => Assert.Contains(settings.DiscordChats, kept => kept.Id == chat.Id));
    }
}

public class ChannelAlertTests
{
    [Fact]
    public async System.Threading.Tasks.Task EditingTheChannelLinkForgetsTheChannelResolvedBefore()
    {
        // Lookups of links ending in "b" fail.
        var watcher = new App.LiveMonitor.ChannelWatcher((link, cancel) => link.EndsWith("b")
            ? System.Threading.Tasks.Task.FromException<App.LiveMonitor.ChannelInfo>(new IOException())
            : System.Threading.Tasks.Task.FromResult(new App.LiveMonitor.ChannelInfo { Id = "first" }));
        var settings = new AppSettings { YouTubeEnabled = true, YouTubeChannel = StringTable.CachedString854() + "a" };
        await watcher.PollChannelAsync(settings);
        Assert.Equal("first", watcher.Current.Id);
        settings.YouTubeChannel = StringTable.CachedString854() + "b";
        // Without this the second poll would be skipped as not yet due.
        watcher.NextCheck = DateTime.MinValue;
        await watcher.PollChannelAsync(settings);
        // After a failed lookup for an edited link, the channel from the old link must not remain
        // current.
        Assert.NotEqual("first", watcher.Current.Id);
    }
}
