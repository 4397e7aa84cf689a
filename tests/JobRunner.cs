/*
 * Runs a job of the example program through dotnet and returns the lines it printed as a
 * name-to-value map. The assembly attribute turns off parallel test runs for the whole test
 * assembly.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example as its own process, as a user does, and reads the `name: value` lines it prints.
public static class JobRunner {
	public static Dictionary<string, string> Run(string job, params string[] options) {
		ProcessStartInfo start = new ProcessStartInfo("dotnet") {
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = System.AppContext.BaseDirectory
		};
		start.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, "Example.dll"));
		start.ArgumentList.Add(job);
		foreach (string o in options) start.ArgumentList.Add(o);
		using (Process p = Process.Start(start)) {
			// Standard error is read in the background while standard output is read to its end,
			// so neither pipe can fill and block the child.
			System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			Assert.True(p.ExitCode == 0, job + " failed: " + err.Result);
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (string line in output.Split('\n')) {
				int colon = line.IndexOf(": ");
				// Only lines with ": " after at least one character count. A repeated name keeps
				// its last value, and a trailing carriage return is dropped.
				if (colon > 0) values[line.Substring(0, colon)] = line.Substring(colon + 2).TrimEnd('\r');
			}
			Assert.False(values.ContainsKey("errors"), job + " reported errors: " + (values.ContainsKey("errors") ? values["errors"] : ""));
			return values;
		}
	}
}
