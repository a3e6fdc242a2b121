// Stand-in for Master Audio's GroupBus: a named bus that keeps its volume and fades it toward a target.
public class GroupBus
{
	internal string busName;
	internal float volume = 1f;
	internal float targetVolume = 1f;
	internal float fadeSpeed;

	internal GroupBus(string busName)
	{
		this.busName = busName;
	}
}
