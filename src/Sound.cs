using UnityEngine;

/// <summary>
/// Plays the table's clips; the scene holds one, reached through instance.
/// </summary>
public class Sound : MonoBehaviour
{
	public static Sound instance;

	private void Awake()
	{
		instance = this;
	}

	public void play(AudioClip clip)
	{
		NGUITools.PlaySound(clip);
	}
}
