// Online battle: two host processes on loopback (room created, listed, joined; names exchanged),
// both after leaving battle_select and coming back (the persistent NetworkManager meets a new MissionManager).
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

public class OnlineTests
{
	/// <summary>
	/// Runs Host.dll as its own process starting in battle_select, with its own save folder named
	/// from the save label and this process's ID. The whole command script goes to stdin at once.
	/// Output lines arrive on another thread, so they are appended under a lock on the builder.
	/// </summary>
	static Process Start(string commands, string save, StringBuilder output)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll") + " battle_select")
		{ RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		info.Environment["GAME_DATA_DIR"] = Path.Combine(Path.GetTempPath(), save + Environment.ProcessId);
		Directory.CreateDirectory(info.Environment["GAME_DATA_DIR"]);
		Process p = Process.Start(info);
		p.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
		p.BeginOutputReadLine();
		p.StandardInput.Write(commands);
		p.StandardInput.Flush();
		return p;
	}

	[Fact]
	public void TwoHostsConnectExchangeNamesAndStartTheBattle()
	{
		StringBuilder a = new StringBuilder(), b = new StringBuilder();
		Process host = Start("wait 0.5\ntap DeckButton\nwait 0.3\ntap BattleButton\nwait 0.3\ntap GameModeBanner1\ntap DeckButton0\ntap ConnectButton\nwait 1\ntap RoomButton\n", "online-a", a);
		Process guest = null;
		try
		{
			// The guest starts 6 seconds later, giving the host time to create its room before the
			// guest lists rooms.
			Thread.Sleep(6000);
			guest = Start("wait 0.5\ntap OptionButton\nwait 0.3\ntap OptionBanner0\ntap NameChangeButton\ntype Rival\nwait 0.2\n"
				+ "tap BattleButton\nwait 0.3\ntap GameModeBanner1\ntap DeckButton1\ntap ConnectButton\nwait 1\ntap ListButton\nwait 1\ntap Room0\n", "online-b", b);
			// 両方がバトルを表示するまで show を送る（最大 40 秒）
			string[] expected = { "scene: battle\n", "HPName: JWMaster1", "HPName: Rival", "CardBtn0 [" };
			string shownA = "", shownB = "";
			// Up to 20 rounds of about 2.3 seconds each; every round asks both hosts to "show" and
			// copies their output under lock, and the loop stops early once both outputs hold
			// every expected string.
			for (int i = 0; i < 20 && !expected.All(e => shownA.Contains(e) && shownB.Contains(e)); i++)
			{
				Thread.Sleep(2000);
				foreach (Process p in new[] { host, guest }) { p.StandardInput.Write("show\n"); p.StandardInput.Flush(); }
				Thread.Sleep(300);
				lock (a) shownA = a.ToString();
				lock (b) shownB = b.ToString();
			}
			foreach (string e in expected)
			{
				// Both sides must show the battle scene and both names: the host's JWMaster1 and
				// the guest's typed Rival.
				Assert.Contains(e, shownA);
				Assert.Contains(e, shownB);
			}
		}
		finally
		{
			// Runs even when an assert fails; guest is still null if the failure came before it
			// started.
			host.Kill();
			guest?.Kill();
		}
	}
}
