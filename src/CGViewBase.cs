using UnityEngine;

/// <summary>
/// A view of one CG in the viewer.
/// </summary>
public abstract class CGViewBase : MonoBehaviour
{
	public abstract void SetImage(Sprite sprite);
}
