// Stand-in for the Windows Runtime app and package descriptions (Windows.ApplicationModel) under Mono: nothing here is a packaged app.
namespace Windows.ApplicationModel
{
    public sealed class PackageId
    {
        internal PackageId(string name, string familyName)
        {
            Name = name;
            FamilyName = familyName;
        }

        public string Name { get; }
        public string FamilyName { get; }
    }
}
