// Stand-in for the Everyplay recording service: keeps the recording state and prints what it would do.
using System;

public static class Everyplay
{
	static bool recording;
	public static bool IsRecording() { return recording; }
	public static void StartRecording() { recording = true; Console.WriteLine("everyplay: recording started"); }
	public static void StopRecording() { recording = false; Console.WriteLine("everyplay: recording stopped"); }
	public static void SetMetadata(string key, object value) { Console.WriteLine("everyplay: " + key + " = " + value); }
}
