/*
 * Acts as a scene singleton that bridges Vuforia's camera and an Android activity. On Android,
 * Awake caches the current activity through UnityPlayer. Recording calls Java methods on that
 * activity, and incoming messages are shown as popups.
 */
using UnityEngine;
namespace NORTERIX
{
    public class RecoManager : MonoBehaviour
    {
        private static AndroidJavaClass obj;
        private static AndroidJavaObject jo;
        private static RecoManager instance = null;
        public static RecoManager Instance {
            get {
                if (instance == null)
                {
                    // The instance is found lazily on first access, because Awake never assigns
                    // it.
                    instance = FindObjectOfType<RecoManager>().GetComponent<RecoManager>();
                }
                return instance;
            }
        }
        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                obj = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                jo = obj.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        public void OpenLight(bool v) {
            Vuforia.CameraDevice.Instance.SetFlashTorchMode(v);
        }

        /// <summary>
        /// The Vuforia camera is deinitialized before the Java recorder starts and reinitialized
        /// afterwards. jo is set only by Awake on Android.
        /// </summary>
        public static void StartRecord() {
            // 停止摄像头
            Vuforia.CameraDevice.Instance.Deinit();
            // 开启录制
            jo.Call("startRecord");
            // 重开摄像头
            Vuforia.CameraDevice.Instance.Init(Vuforia.CameraDevice.CameraDirection.CAMERA_DEFAULT);
        }

        public static void StopRecord() {
            jo.Call("stopRecord");
        }

        public void OnMsgReceived(string msg)
        {
            UISystem.Instance.ShowPopup(msg, true, false, null,null);
        }
    }
}
