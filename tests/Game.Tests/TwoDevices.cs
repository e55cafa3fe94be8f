using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

// One game instance in its own process (the game's statics are one per process): the host built beside these tests,
// with its own save folder and the relay's port. Commands go to its stdin; its stdout is read back a `screen` at a time.
sealed class Device : IDisposable
{
    readonly string _save = Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N"));
    readonly Process _process;
    readonly StringBuilder _output = new StringBuilder();
    string _last = "";
    int _screens;

    public Device(int photonPort, string platform, string options = "")
    {
        Directory.CreateDirectory(_save);
        File.WriteAllText(Path.Combine(_save, "PlayerPrefs.json"), "{\"TutorialVideoWatched\":1}");
        string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
        ProcessStartInfo start = new ProcessStartInfo("dotnet", $"\"{host}\" --save \"{_save}\" --platform {platform} --photon-port {photonPort} {options}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false
        };
        _process = Process.Start(start);
        _process.OutputDataReceived += (sender, e) => Read(e.Data);
        _process.ErrorDataReceived += (sender, e) => { };
        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();
    }

    // Everything printed since the last screen, that screen included.
    void Read(string line)
    {
        lock (_output)
        {
            if (line == "--")
            {
                _last = _output.ToString();
                _output.Clear();
                _screens++;
                Monitor.PulseAll(_output);
            }
            else if (line != null)
            {
                _output.AppendLine(line);
            }
        }
    }

    public void Send(params string[] commands)
    {
        foreach (string command in commands)
        {
            _process.StandardInput.WriteLine(command);
        }
        _process.StandardInput.Flush();
    }

    // Asks for the screen until it shows the text (and not the other); fails with the last screen after the timeout.
    public string WaitFor(string text, float seconds = 45f, string not = null)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        lock (_output)
        {
            while (DateTime.UtcNow < end)
            {
                int seen = _screens;
                Send("screen");
                while (_screens == seen && !_process.HasExited && DateTime.UtcNow < end)
                {
                    Monitor.Wait(_output, 250);
                }
                if (_last.Contains(text) && (not == null || !_last.Contains(not)))
                {
                    return _last;
                }
                Monitor.Wait(_output, 250);
            }
        }
        Assert.Fail("No \"" + text + "\" on the screen:\n" + _last);
        return null;
    }

    public void Dispose()
    {
        if (!_process.HasExited)
        {
            _process.Kill();
            _process.WaitForExit();
        }
        _process.Dispose();
        Directory.Delete(_save, true);
    }
}
