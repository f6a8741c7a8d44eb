/*
 * Filled from the recognition result's JSON by JsonUtility, so the field names must match the JSON
 * keys.
 */
namespace NORTERIX
{
/*云识别目标的元数据*/
[System.Serializable]
public class TargetMetadata
{
    public string prefix;
    public string title;//景点名
    public string text;//景点介绍
    public string audio;//解说音频
    public string image;//景点图片
    public Food[] foods;

    [System.Serializable]
    public class Food
    {
        public string name;
        public string image;
    }
}
}
