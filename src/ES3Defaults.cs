/*
 * Holds save-system defaults as a Unity asset whose public fields the inspector edits.
 */
using UnityEngine;

public class ES3Defaults : ScriptableObject
{
	public bool addMgrToSceneAutomatically;
	public bool logDebugInfo;
	
	[SerializeField]
	public ES3SerializableSettings settings = new ES3SerializableSettings();

	/// <summary>
	/// Unlike the two flags above, these start enabled.
	/// </summary>
	public bool autoUpdateReferences = true;
	public bool addAllPrefabsToManager = true;
	public bool logWarnings = true;
	public bool logErrors = true;
}
