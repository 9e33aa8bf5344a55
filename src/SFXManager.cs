/*
 * Plays a sound effect chosen by SFXType on this GameObject's AudioSource using PlayOneShot, which
 * lets overlapping effects sound together. buttonSFX is the starting clip if no case matches.
 */
using UnityEngine;

public class SFXManager : MonoBehaviour
{
	[SerializeField] private AudioClip buttonSFX;
	[SerializeField] private AudioClip sparkleSFX;
    [SerializeField] private AudioClip powerRemoveSFX;
    [SerializeField] private AudioClip powerAddSFX;

	public enum SFXType
	{
		Button,
        Sparkle,
        PowerRemove,
        PowerAdd
	}

	public void PlaySFX(SFXType type)
	{
		AudioClip clip = buttonSFX;

		switch (type)
		{
			case SFXType.Button:
				clip = buttonSFX;
				break;
			case SFXType.Sparkle:
				clip = sparkleSFX;
				break;
			case SFXType.PowerRemove:
				clip = powerRemoveSFX;
				break;
            case SFXType.PowerAdd:
                clip = powerAddSFX;
                break;
        }

		// Needs an AudioSource on the same GameObject, which is looked up on every call.
		GetComponent<AudioSource>().PlayOneShot(clip);
	}
}
