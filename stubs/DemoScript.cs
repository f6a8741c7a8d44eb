// Stand-in for the screenshot plug-in's DemoScript: prints that a screenshot was asked for; captures nothing.
using UnityEngine;

public class DemoScript : MonoBehaviour
{
    public void OnSaveScreenshotPress() => Debug.Log("DemoScript: screenshot asked for");
}
