// Stand-in for Stan's Assets IOS Native iCloudManager: an in-memory key/value store; iCloud is not rebuilt.
using System.Collections.Generic;

public class iCloudManager : ISN_Singleton<iCloudManager>
{
	// The strings set so far, by key, for the host or a test to read.
	public Dictionary<string, string> Stored = new Dictionary<string, string>();

	public void setString(string key, string val)
	{
		Stored[key] = val;
	}
}
