// The start: boots the game in the console and plays Unity's part (see GameHost).
using System;
using System.Collections.Concurrent;
using System.Threading;

public static class Program
{
	public static int Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		GameHost.realTime = true;
		GameHost.Boot(args.Length > 0 ? args[0] : "title");
		GameHost.Step(1);	// 最初の画面を描いてから入力を受ける
		BlockingCollection<string> lines = new BlockingCollection<string>();
		// Reading on its own thread lets frames keep running while nothing is typed; as a
		// background thread it doesn't keep the process alive.
		new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		while (!lines.IsCompleted)
		{
			// Unity のようにスクリプトの例外は表示して続ける
			try
			{
				if (!lines.TryTake(out string command)) GameHost.Step(1);
				else if (!GameHost.Execute(command)) break;
			}
			catch (Exception e)
			{
				// Expected errors print only their message; anything else prints the whole
				// exception.
				Console.WriteLine("error: " + (e is InvalidOperationException || e is ArgumentException ? e.Message : e.ToString()));
			}
		}
		return 0;
	}
}
