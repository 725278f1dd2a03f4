// Stand-in for the Windows Runtime package manager (Windows.Management.Deployment) under Mono: no package is installed here.
using System.Collections.Generic;
using Windows.ApplicationModel;

namespace Windows.Management.Deployment
{
    public sealed class PackageManager
    {
        public IEnumerable<Package> FindPackagesForUser(string userSecurityId)
        {
            return new Package[0];
        }
    }
}
