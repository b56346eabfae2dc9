/*
 * Registers the first main menu UI manager created as the shared Instance.
 */
using UnityEngine;

public class csMainMenuUIManager : csUIManagerBase
{
	public static csMainMenuUIManager Instance;
	

	protected override void InitRef()
	{
		base.InitRef();
		if (Instance == null)
		{
			Instance = this;
		}
	}
}
