// Stand-in for the Vibration plug-in: a device vibration, nothing to do here.
public static class Vibration
{
	public static void Vibrate(long milliseconds)
	{
	}
}
