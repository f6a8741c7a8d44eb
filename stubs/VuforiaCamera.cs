// Stand-in for the recording plug-in's VuforiaCamera: prints that recording began or ended; records nothing.
using UnityEngine;

namespace tw.com.championtek;

public class VuforiaCamera : MonoBehaviour
{
    public void Begin() => Debug.Log("VuforiaCamera: recording began");
    public void End() => Debug.Log("VuforiaCamera: recording ended");
}
