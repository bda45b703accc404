using System;
using UnityEngine;

// The start: loads scene 0 (or the one named) and turns each line of standard input into input,
// contacts and frames, as Session.Run describes.
// dotnet run --project example [SCENE] [--device ouya|android]
static class Program {
	static void Main(string[] args) {
		string scene = null, device = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--device" && i + 1 < args.Length) device = args[++i];
			else scene = args[i];
		}
		Session.Begin(scene, device);
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null) {
			Console.Write(Session.Run(line));
		}
	}
}
