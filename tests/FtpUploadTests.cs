// FtpUpload against a real FTP server on loopback: Debian's python3-pyftpdlib, started per test.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class FtpUploadTests : IDisposable
{
    /// <summary>
    /// pyftpdlib serves one user, taken from argv (name, password, home folder) with full read and
    /// write permissions, binds loopback on port 0, prints the chosen port and then serves until it
    /// is killed.
    /// </summary>
    const string Script = "import sys, logging\n"
        + "logging.basicConfig(level=logging.ERROR)\n"
        + "from pyftpdlib.authorizers import DummyAuthorizer\n"
        + "from pyftpdlib.handlers import FTPHandler\n"
        + "from pyftpdlib.servers import FTPServer\n"
        + "a = DummyAuthorizer()\n"
        + "a.add_user(sys.argv[1], sys.argv[2], sys.argv[3], perm='elradfmw')\n"
        + "FTPHandler.authorizer = a\n"
        + "s = FTPServer(('127.0.0.1', 0), FTPHandler)\n"
        + "print(s.address[1], flush=True)\n"
        + "s.serve_forever()\n";

    /// <summary>
    /// Each test gets a fresh folder, because xUnit builds a new instance, and so a new server, for
    /// every test.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "hexftp-" + Guid.NewGuid().ToString("N"));
    readonly string root;
    readonly string url;
    readonly Process server;

    public FtpUploadTests()
    {
        root = Path.Combine(dir, "srv");
        Directory.CreateDirectory(root);
        // Standard output is redirected so the constructor can read the port; ArgumentList passes
        // the multi-line script as a single argument with no quoting.
        ProcessStartInfo psi = new ProcessStartInfo("/usr/bin/python3") { RedirectStandardOutput = true };
        foreach (string arg in new[] { "-c", Script, "hex", "secret", root })
        {
            psi.ArgumentList.Add(arg);
        }
        server = Process.Start(psi);
        // The port is printed once the server listens on it (port 0: the system picks a free one).
        string port = server.StandardOutput.ReadLine();
        Assert.False(string.IsNullOrEmpty(port), "pyftpdlib did not start");
        url = "ftp://127.0.0.1:" + port.Trim() + "/";
    }

    public void Dispose()
    {
        // serve_forever never returns, so the process is killed, and it is waited for before the
        // folder it serves is deleted.
        server.Kill();
        server.WaitForExit();
        Directory.Delete(dir, true);
    }

    string LocalFile(int size)
    {
        byte[] data = new byte[size];
        // Seeding with the size gives the same random bytes for a given size; the content is not a
        // real image despite the file name.
        new Random(size).NextBytes(data);
        string file = Path.Combine(dir, "head.png");
        File.WriteAllBytes(file, data);
        return file;
    }

    [Fact]
    public void UploadArrivesWhole()
    {
        string file = LocalFile(9000);
        FtpUpload.Upload("hex", "secret", file, url);
        // Random binary content compared byte for byte fails on any change or truncation made in
        // transit.
        Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(root, "head.png")));
    }

    [Fact]
    public void WrongPasswordIsLogged()
    {
        string file = LocalFile(3000);
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        // Console output is captured to read what Upload logs, and the finally block restores it
        // even if Upload throws.
        Console.SetOut(log);
        try
        {
            FtpUpload.Upload("hex", "wrong", file, url);
        }
        finally
        {
            Console.SetOut(stdout);
        }
        // 530 is the FTP reply for a failed login, and no file may appear on the server.
        Assert.Contains("530", log.ToString());
        Assert.False(File.Exists(Path.Combine(root, "head.png")));
    }
}
