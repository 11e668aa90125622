using UnityEngine;

public class addJewel : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Debug.Log(NovelData.SaveManager.Instance.CurrentLife);
        // Start runs once per object, so each scene load grants 100 again.
        NovelData.SaveManager.Instance.GainLife(100);
        Debug.Log(NovelData.SaveManager.Instance.CurrentLife);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
