using UnityEngine;
namespace NORTERIX
{
public class PlayerListener : MonoBehaviour
{
    void Update()
    {
        // A clip that ends stops back at its start; a paused one keeps its time.
        AudioSource source = GetComponent<AudioSource>();
        if (!source.isPlaying && source.time == 0)
        {
            UISystem.Instance.cityPanel.FinishAudio();
        }
    }

    public void ReturnToZero()
    {
        GetComponent<AudioSource>().time = 0;
    }
}
}
