using UnityEngine;

/// <summary>
/// Holds the scene's sound effects (Click, Shuffle, Coins and Deal) and plays them by name for
/// Game_Controller.
/// </summary>
public class Audio_Manager : MonoBehaviour
{
    public AudioSource[] sounds;

    public void Play(string name)
    {
        foreach (AudioSource sound in sounds)
        {
            if (sound.name == name)
            {
                sound.Play();
            }
        }
    }
}
