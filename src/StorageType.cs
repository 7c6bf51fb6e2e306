using System;

/// <summary>
/// Where skxPrefs puts the values it loads: into PlayerPrefs, or into its key and data lists that
/// GetData reads.
/// </summary>
[Serializable]
public enum StorageType
{
	PLAYERPREFS,
	ARRAY
}
