// Stand-in for the Windows Runtime app and package descriptions (Windows.ApplicationModel) under Mono: nothing here is a packaged app.
namespace Windows.ApplicationModel
{
    public sealed class AppDisplayInfo
    {
        internal AppDisplayInfo(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }
    }
}
