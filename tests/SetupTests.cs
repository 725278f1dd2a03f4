using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web.Script.Serialization;
using VelbeNor;
using Xunit;

public class SetupTests
{
    [Fact]
    public void SafePathRefusesEscapesAndKeepsPlainNamesUnderRoot()
    {
        var root = Path.Combine(Path.GetTempPath(), "setup-root");
        // Absolute paths, names with a colon, parent escapes and empty names are all refused with
        // InvalidDataException.
        Assert.Throws<InvalidDataException>(() => Setup.SafePath(root, Path.GetFullPath("/etc/passwd")));
        Assert.Throws<InvalidDataException>(() => Setup.SafePath(root, "a:b"));
        Assert.Throws<InvalidDataException>(() => Setup.SafePath(root, "../outside.txt"));
        Assert.Throws<InvalidDataException>(() => Setup.SafePath(root, ""));
        var inside = Setup.SafePath(root, "sub/file.txt");
        // A plain relative name resolves beneath the fully qualified root.
        Assert.Equal(Path.Combine(Path.GetFullPath(root), "sub", "file.txt"), inside);
    }

    [Fact]
    public void ValidateRefusesPackageWithOtherDigest()
    {
        // Bytes whose digest differs from the expected package are refused with a message
        // mentioning damage.
        var error = Assert.Throws<InvalidDataException>(() => Setup.Validate(Encoding.UTF8.GetBytes("not the package")));
        Assert.Contains("damaged", error.Message);
    }

    [Fact]
    public void VerifyRefusesEnvelopeWhoseSignatureFails()
    {
        var payload = Encoding.UTF8.GetBytes("{\"appId\":\"" + ReleaseProtocol.AppId + "\",\"version\":\"9.0.0.0\"}");
        byte[] signature;
        // A freshly generated 3072-bit key signs this, so verification fails even though the
        // payload names the right app id.
        using (var other = new RSACryptoServiceProvider(3072)) signature = other.SignData(payload, CryptoConfig.MapNameToOID("SHA256"));
        var envelope = new JavaScriptSerializer().Serialize(new ReleaseEnvelope { payload = Convert.ToBase64String(payload), signature = Convert.ToBase64String(signature) });
        var error = Assert.Throws<InvalidDataException>(() => ReleaseProtocol.Verify(envelope));
        Assert.Equal("Update signature is invalid.", error.Message);
        // The same envelope behind 40 KiB of leading spaces is refused as well.
        Assert.Throws<InvalidDataException>(() => ReleaseProtocol.Verify(new string(' ', 40 * 1024) + envelope));
    }
}
