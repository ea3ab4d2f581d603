// The start: `Host [--data DIR] [FILE]` runs the menu scene and reads commands, one a line, from
// FILE or standard input.
using System;
using System.IO;

public static class Program {
	public static int Main(string[] args) {
		string data = "save", file = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else file = args[i];
		}
		Host host = new Host(data);
		TextReader input = file != null ? new StreamReader(file) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
			if (!host.run(line)) break;
		return 0;
	}
}
