using UnityEngine;

/// <summary>
/// Click and coin sounds. Other scripts reach it through the static "sd" set in Awake.
/// </summary>
public class sound : MonoBehaviour
{
    public static sound sd;
    public AudioSource clickSd;
    public AudioSource coinSd;

    void Awake()
    {
        sd = this;
    }
    public void MuteSound()
    {
        clickSd.mute = !clickSd.mute;
        coinSd.mute = !coinSd.mute;
    }
    public void PlayClickSd()
    {
        clickSd.Play();
    }
    public void PlayCoinSd()
    {
        coinSd.Play();
    }
}
