using UnityEngine;

/// <summary>
/// 游戏中的视频广告测试代码
/// 只需要正确设置了广告组件，此代码可以不用
/// </summary>
public class UnityADTest : MonoBehaviour
{

    public string zoneId = null;//广告位置
    public int rewardQty = 250;//奖励的金钱数
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        if (string.IsNullOrEmpty(zoneId))
        {
            // Collapses an empty zone id to null, so later checks only see null or a real id.
            zoneId = null;
        }

    }

}
