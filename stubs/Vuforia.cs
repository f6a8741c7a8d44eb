// Stand-in for Vuforia's CameraDevice: keeps the torch and camera state it is given and prints it. No camera.
using UnityEngine;

namespace Vuforia;

public class CameraDevice
{
    public enum CameraDirection { CAMERA_DEFAULT }
    public static CameraDevice Instance { get; } = new CameraDevice();
    public bool torch, initialised = true;

    public bool SetFlashTorchMode(bool on) { torch = on; Debug.Log("CameraDevice: torch " + (on ? "on" : "off")); return true; }
    public bool Init(CameraDirection direction) { initialised = true; Debug.Log("CameraDevice: init"); return true; }
    public bool Deinit() { initialised = false; Debug.Log("CameraDevice: deinit"); return true; }
}
