using UnityEngine;
using UnityEngine.UI;
using ralviRen;

/// <summary>
/// Fills the content of this object's ScrollRect with one item prefab for each item.
/// </summary>
public abstract class ScrollItemFeeder<T> : MonoBehaviour
{
	[SerializeField]
	GameObject itemPrefab;

	protected abstract void InitPrefab(GameObject target, T item);

	protected void AddItem(T item)
	{
		InitPrefab(ralviRenTools.AddChild(GetComponent<ScrollRect>().content.gameObject, itemPrefab), item);
	}

	protected void SetString(GameObject target, string childName, string text)
	{
		target.transform.Find(childName).GetComponent<Text>().text = text;
	}

	protected void SetTexture(GameObject target, string childName, Texture texture)
	{
		target.transform.Find(childName).GetComponent<RawImage>().texture = texture;
	}
}
