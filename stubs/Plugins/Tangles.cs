// Stand-in for the tangle classes Unity IAP's obfuscator generates into a project; the generated data is not part of this port.
public class GooglePlayTangle
{
	public static byte[] Data() => new byte[0];
}

public class AppleTangle
{
	public static byte[] Data() => new byte[0];
}
