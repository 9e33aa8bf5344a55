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
		// The button clip is the fallback for any value not handled by the switch.
		AudioClip cl = buttonSFX;

		switch (type)
		{
			case SFXType.Button:
				cl = buttonSFX;
				break;
			case SFXType.Sparkle:
				cl = sparkleSFX;
				break;
			case SFXType.PowerRemove:
				cl = powerRemoveSFX;
				break;
            case SFXType.PowerAdd:
                cl = powerAddSFX;
                break;
        }

		// PlayOneShot lets clips overlap. This object needs an AudioSource.
		GetComponent<AudioSource>().PlayOneShot(cl);
	}
}
