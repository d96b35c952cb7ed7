using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Tip prefab: shows one of Const.tipList and hides itself after a short time.
/// </summary>
public class UITipCol : MonoBehaviour
{
    public float showTime = 1.5f;

    public void TxtInfo(int index)
    {
        GetComponent<Text>().text = Singleton<Const>.Instance.tipList[index];
        Invoke("HideTip", showTime);
    }

    private void HideTip()
    {
        gameObject.SetActive(false);
    }
}
