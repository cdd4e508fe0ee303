using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

#if ENABLE_WINMD_SUPPORT
using Windows.Storage;
#endif
#if UNITY_IOS && !UNITY_EDITOR
#else
using System.Xml.Serialization;
#endif
using Facebook.Unity;
using UI;

[System.Serializable]
public class FacebookData
{
	public bool LoggedInBefore;

	public FacebookData()
	{
		
	}
}
