using UnityEngine;
using System.Collections;

/// <summary>
/// The main menu's links, its children.
/// </summary>
public class LinkManager : MonoBehaviour
{
	public static LinkManager Instance;

	void Awake ()
	{
		Instance = this;
	}

	public void LinksShow (bool show)
	{
		for (int index = 0; index < transform.childCount; index++)
		{
			transform.GetChild(index).gameObject.SetActive(show);
		}
	}

	/// <summary>
	/// Opens the options panel (the GameManager's child 3) when closed and closes it when open.
	/// </summary>
	public void ShowOption ()
	{
		ApplicationManager appMang = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ApplicationManager>();
		GameObject options = appMang.transform.GetChild(3).gameObject;
		bool show = !options.activeSelf;
		appMang.GetFader().BlockFadeMenu("Option", show);
		options.SetActive(show);
	}

	public void Rate ()
	{
		Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
	}

	/// <summary>
	/// Waits one second for the fade, then moves to that scene.
	/// </summary>
	public IEnumerator WaitToLoad (int scene)
	{
		yield return new WaitForSeconds(1);
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<ApplicationManager>().ReloadScene(scene);
	}
}
