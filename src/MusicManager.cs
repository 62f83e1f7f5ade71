using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// The music, through Master Audio's playlist.
/// </summary>
public class MusicManager : MonoBehaviour {
	public string heartPowerUpTrack = "Blobheart";
	private string currentTrack;
	private string trackBeforeHeart; //Played again when the heart power-up ends

	/// <summary>
	/// Plays the track unless it plays already.
	/// </summary>
	public void PlayNextTrack(string track){
		if (track != currentTrack) {
			currentTrack = track;
			MasterAudio.TriggerPlaylistClip (track);
		}
	}

	public void PlayHeartPowerUpMusic(){
		if (currentTrack != heartPowerUpTrack) {
			trackBeforeHeart = currentTrack;
		}
		PlayNextTrack (heartPowerUpTrack);
	}

	public void StopHeartPowerUpMusic(){
		PlayNextTrack (trackBeforeHeart);
	}
}
