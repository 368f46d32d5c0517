// One booted game world shared by every test (the scripts keep static state), with the save in a temp folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class World
{
	static World()
	{
		string dir = Path.Combine(Path.GetTempPath(), "cardbattle-tests-" + Environment.ProcessId);
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		GameHost.Boot("battle");
	}

	// シーンを読み込んで 1 フレーム進める
	public static void Load(string scene)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		Engine.EndOfFrame();
		GameHost.Step(1);
	}
	public static PlayerData Player { get { return GameObject.Find("PlayerData").GetComponent<PlayerData>(); } }
	public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	public static string Text(string name) { return Find<UnityEngine.UI.Text>(name).text; }
}

[CollectionDefinition("World", DisableParallelization = true)]
public class WorldCollection { }
