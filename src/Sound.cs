/*
 * Holds a singleton, set in Awake, with clip arrays and a one-shot prefab, and runs background
 * music. PlaySoundEffectAt copies oneshotPrefab at a position, plays a random clip from the array
 * at the given volume and a pitch between 0.9 and 1.1, and destroys the copy after 110% of the
 * clip length. Update counts musicDelay down, then plays the intro once; when the source next
 * stops it switches to the looping track.
 */
using UnityEngine;

public class Sound : MonoBehaviour {
    public static Sound instance;

    public AudioSource oneshotPrefab;
    
    public AudioClip musicIntro;
    public AudioClip musicLoop;

    public float musicDelay;

    public AudioClip[] naziGreet;
    public AudioClip[] naziRandom;
    public AudioClip[] naziPain;
    public AudioClip[] naziGrunt;
    public AudioClip[] naziPainDick;
    public AudioClip[] naziPainButt;
    public AudioClip[] naziDie;

    public AudioClip[] dogGreet;
    public AudioClip[] dogPain;
    public AudioClip[] dogDie;
    
    public AudioClip[] doorOpen;
    public AudioClip[] doorClose;
     
    public AudioClip[] footstepRun;
    public AudioClip[] footstepWalk;    
    
    public AudioClip[] knifeThrow;
    public AudioClip[] ricochet;
    public AudioClip[] pistol;
    public AudioClip[] thompson;
    
    public AudioClip[] knifeHit;
    public AudioClip[] bulletHit;

    public AudioClip[] smashStone;

    public AudioClip[] superGore;

    public AudioClip[] itemPickup;

    protected AudioSource audio;

	void Awake(){
        instance = this;
        audio = GetComponent<AudioSource>();
	}

    public static void PlaySoundEffectAt(AudioClip[] clip, Vector3 pos, float vol)
    {
        AudioSource source = Instantiate(instance.oneshotPrefab, pos, Quaternion.identity);
        // The integer Random.Range excludes its upper bound, so every index of the array can be
        // picked.
        source.clip = clip[Random.Range(0, clip.Length)];
        source.volume = vol;
        source.pitch = Random.Range(0.9f, 1.1f);
        source.Play();
        Destroy(source.gameObject, source.clip.length * 1.1f);
    }

	void Update () {
        // A negative starting delay skips the intro and goes straight to the loop.
        if (musicDelay >= 0)
        {
            // Each frame subtracts at most 0.033 s, so a 1 s delay lasts at least about 31 frames
            // even through hitches.
            musicDelay -= Mathf.Clamp(Time.deltaTime, 0f, 0.033f);
            if (musicDelay < 0)
            {
                audio.clip = musicIntro;
                audio.Play();
                audio.loop = false;
            }
        }
        else if (!audio.isPlaying)
        {
            audio.clip = musicLoop;
            audio.Play();
            audio.loop = true;
        }
	}
}
