/*
 * Plays one of its clips, chosen by index, at its object's position with the given volume.
 */
using UnityEngine;

public class AudioHandlerScript : MonoBehaviour {

	public AudioClip[] m_arraudioclip;

	public void PlayAudioclip(int index, float volume)
	{
		AudioSource.PlayClipAtPoint(m_arraudioclip[index], transform.position, volume);
	}
}
