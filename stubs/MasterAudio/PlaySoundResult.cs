// Stand-in for Master Audio's PlaySoundResult: whether a sound played now or was scheduled, and the variation playing it.
public class PlaySoundResult
{
	public bool SoundPlayed { get; internal set; }

	public bool SoundScheduled { get; internal set; }

	public SoundGroupVariation ActingVariation { get; internal set; }
}
