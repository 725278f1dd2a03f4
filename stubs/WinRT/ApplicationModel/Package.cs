// Stand-in for the Windows Runtime app and package descriptions (Windows.ApplicationModel) under Mono: nothing here is a packaged app.
namespace Windows.ApplicationModel
{
    public sealed class Package
    {
        internal Package(PackageId id)
        {
            Id = id;
        }

        public PackageId Id { get; }
    }
}
