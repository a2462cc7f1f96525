/*
 * Checks effects and sounds by counting the lines the stubs print and by reading AudioSource and
 * camera state after a set number of frames from Play.
 */
using UnityEngine;
using Xunit;

public class EffectsTests {
	[Fact]
	public void ImpactsPickTheirSoundAndParticlesBySurfaceTag() {
		Play.Load();
		Play.Frames(1);
		Play.Forget();
		foreach (string tag in new[] { "Metal", "Flesh", "Concrete", "Untagged" }) {
			EffectsController.CreateBulletImpact(tag, Vector3.zero, Vector3.up);
		}
		Assert.Equal(1, Play.Printed("effect MetalParticles"));
		Assert.Equal(1, Play.Printed("effect BloodParticles"));
		// Untagged falls back to concrete, which is why concrete particles count two and ricochet
		// three, while Flesh alone gives bulletHit.
		Assert.Equal(2, Play.Printed("effect ConcreteParticles"));
		Assert.Equal(3, Play.Printed("sound ricochet"));
		Assert.Equal(1, Play.Printed("sound bulletHit"));
	}

	[Fact]
	public void OneShotSoundsPlayAtARandomPitchUntilTheirClipEndsAndTheMusicLoopsAfterItsIntro() {
		Play.Load();
		Sound sound = Play.Get<Sound>("Sound");
		AudioSource music = sound.GetComponent<AudioSource>();
		Play.Frames(15);
		Assert.Null(music.clip);
		Play.Frames(1);
		Assert.Same(sound.musicIntro, music.clip);
		Assert.False(music.loop);
		Play.Frames(31);
		Assert.Same(sound.musicLoop, music.clip);
		Assert.True(music.loop);
		int sources = Object.FindObjectsOfType<AudioSource>().Length;
		Sound.PlaySoundEffectAt(sound.doorOpen, Vector3.one, 0.3f);
		// Taking the index equal to the earlier count works because new GameObjects are appended
		// to Engine.objects, which FindObjectsOfType walks in order.
		AudioSource oneShot = Object.FindObjectsOfType<AudioSource>()[sources];
		Assert.InRange(oneShot.pitch, 0.9f, 1.1f);
		Assert.Equal(Vector3.one, oneShot.transform.position);
		Assert.True(oneShot.isPlaying);
		Play.Frames(16);
		Assert.False(oneShot == null);
		Play.Frames(1);
		// The one-shot goes between frames 16 and 17, when its clip ends, and == null then reads
		// the stub's destroyed flag.
		Assert.True(oneShot == null);
	}

	[Fact]
	public void CameraDepthIsSetOnlyWhenUnsetAndSsaoTurnsOffOnlyAtTheLowestQuality() {
		Play.Load();
		Camera other = new GameObject("Other Camera").AddComponent<Camera>();
		other.depthTextureMode = DepthTextureMode.DepthNormals;
		other.gameObject.AddComponent<EnableCameraDepthInForward>();
		Play.Frames(1);
		Assert.Equal(DepthTextureMode.Depth, Camera.main.depthTextureMode);
		// A camera whose depth mode was already set keeps it.
		Assert.Equal(DepthTextureMode.DepthNormals, other.depthTextureMode);
		Assert.True(Camera.main.GetComponent<SSAOPro>().enabled);
		QualitySettings.SetQualityLevel(0);
		Engine.LoadLevel(0);
		Play.Frames(1);
		Assert.False(Camera.main.GetComponent<SSAOPro>().enabled);
	}
}
