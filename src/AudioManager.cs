using UnityEngine;

/// <summary>
/// Persistent sound player. Clips are loaded by name from Resources; the music plays on one
/// AudioSource and effects are one-shots on another, so the music volume does not scale them.
/// </summary>
public class AudioManager : SingletonMonoBehavior<AudioManager> {

	//==============================
	// 変数宣言
	//==============================
	private AudioSource bgmSource;
	private AudioSource seSource;

	//--------------------------------------------------------------------
	// 処理名: Awake
	// 処理概要: 2重起動防止とAudioSourceの作成
	//--------------------------------------------------------------------
	void Awake () {
		if (Instance != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		bgmSource = gameObject.AddComponent<AudioSource>();
		seSource = gameObject.AddComponent<AudioSource>();
	}

	//--------------------------------------------------------------------
	// 処理名: PlaySE
	// 処理概要: 効果音を再生（音量省略時は1）
	//--------------------------------------------------------------------
	public void PlaySE(string name) {
		PlaySE(name, 1.0f);
	}

	public void PlaySE(string name, float volume) {
		seSource.PlayOneShot(Resources.Load<AudioClip>(name), volume);
	}

	//--------------------------------------------------------------------
	// 処理名: PlayBGM
	// 処理概要: BGMを再生（省略時はループ、他の呼び出しと同じ音量0.4）
	//--------------------------------------------------------------------
	public void PlayBGM(string name) {
		PlayBGM(name, true, 0.4f);
	}

	public void PlayBGM(string name, bool loop, float volume) {
		bgmSource.clip = Resources.Load<AudioClip>(name);
		bgmSource.loop = loop;
		bgmSource.volume = volume;
		bgmSource.Play();
	}

	//--------------------------------------------------------------------
	// 処理名: StopBGM
	// 処理概要: BGMを停止
	//--------------------------------------------------------------------
	public void StopBGM() {
		bgmSource.Stop();
	}
}
