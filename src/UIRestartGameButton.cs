/*
 * Runs the base click handling and then raises the static restart event.
 */
using System;
using UnityEngine;

public class UIRestartGameButton : UIButtonHelper
{
	public static event Action OnRestartClicked = delegate { };

	public override void OnClicked()
	{
		base.OnClicked();
		OnRestartClicked();
	}
}
