/*
 * A ScriptableObject asset, created from the Audio Events menu, that plays one of its clips on a
 * supplied AudioSource. Play picks a random clip and PlayGivenIndex a chosen one. Both return
 * early when sound is off in the Firebase controller. Before playing, both apply the asset's
 * mixer, a random pitch and volume from their ranges, and the distance range. Stop applies the
 * same settings and then stops the source.
 */
using UnityEngine;
using UnityEngine.Audio;

[CreateAssetMenu(menuName = "Audio Events/Simple")]
public class SimpleAudioEvent : ScriptableObject
{
    [SerializeField] private AudioMixerGroup mixer;
    [SerializeField] private AudioClip[] clips = new AudioClip[0];
    [SerializeField] private RangedFloat volume = new RangedFloat(1.0f, 1.0f);
    [SerializeField, MinMaxRange(0.0f, 2.0f)] private RangedFloat pitch = new RangedFloat(1.0f, 1.0f);
    [SerializeField, MinMaxRange(0.0f, 1000.0f)] private RangedFloat distance = new RangedFloat(1.0f, 1000.0f);

    public void Play(AudioSource source)
    {
        if (!FirebaseController.Instance.IsSoundOn)
            return;

        // The int overload of Random.Range excludes the upper bound, so with 3 clips the index is
        // 0, 1 or 2. An empty array gives index 0 and the lookup throws.
        int clipIndex = Random.Range(0, clips.Length);

        source.clip = clips[clipIndex];
        SetAudioSource(source);
        source.Play();
    }

    public void PlayGivenIndex(AudioSource source, int idx)
    {
        if (!FirebaseController.Instance.IsSoundOn)
            return;

        // Only indexes at or past the end are rejected; a negative index still reaches the array
        // lookup.
        if (idx >= clips.Length)
        {
            Debug.LogErrorFormat(
                "Please add more clipst to support this functionality. Requested index:{0} , clips count :D {1}", idx,
                clips.Length);
            return;
        }

        source.clip = clips[idx];
        SetAudioSource(source);
        source.Play();
    }

    public void Stop(AudioSource source)
    {
        // Stop does not check the sound setting, so it works even when sound is off.
        SetAudioSource(source);
        source.Stop();
    }

    private void SetAudioSource(AudioSource source)
    {
        // Assign settings
        if (mixer != null)
            source.outputAudioMixerGroup = mixer;
        // The float overload of Random.Range includes both bounds; with the default 1 to 1 ranges,
        // pitch and volume stay exactly 1.
        source.pitch = Random.Range(pitch.minValue, pitch.maxValue);
        source.volume = Random.Range(volume.minValue, volume.maxValue);
        source.minDistance = distance.minValue;
        source.maxDistance = distance.maxValue;
    }
}
