using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A dialog that fades out when it closes.
/// </summary>
public class TaltalioDialogBase : MonoBehaviour
{
	const float FadeDuration = 0.3f;

	public Action OnClose;

	/// <summary>
	/// Fades the dialog out and destroys it, then calls onClosed and OnClose.
	/// </summary>
	public void Close(Action onClosed)
	{
		StartCoroutine(Closing(onClosed));
	}

	IEnumerator Closing(Action onClosed)
	{
		if (GetComponent<CanvasGroup>() == null) gameObject.AddComponent<CanvasGroup>();
		TweenAlpha.Begin(gameObject, FadeDuration, 0f);
		yield return new WaitForSeconds(FadeDuration);
		Destroy(gameObject);
		if (onClosed != null) onClosed();
		if (OnClose != null) OnClose();
	}
}
