/*
 * Sets the MasterVolume mixer parameter to 0 when the shared volume flag is on and to -80 when it
 * is off.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MuteController : MonoBehaviour
{
    [SerializeField]
    private BoolVariable isVolumeActive;
    [SerializeField]
    private AudioMixerGroup audioMixerGroup;

    public void ChangeVolume()
    {
        audioMixerGroup.audioMixer.SetFloat("MasterVolume", isVolumeActive.Value ? 0 : -80);
    }
}
