// Stand-in for the Windows Runtime app and package descriptions (Windows.ApplicationModel) under Mono: nothing here is a packaged app.
namespace Windows.ApplicationModel
{
    public sealed class AppInfo
    {
        internal AppInfo(string appUserModelId, AppDisplayInfo displayInfo)
        {
            AppUserModelId = appUserModelId;
            DisplayInfo = displayInfo;
        }

        public string AppUserModelId { get; }
        public AppDisplayInfo DisplayInfo { get; }
    }
}
