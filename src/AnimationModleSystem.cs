/*
 * Sub-system for an animated object. Enter shows the top bar, fires the Animator's play trigger
 * and starts the object's music. Pausing sets the animation speed to 0 and re-entering sets it
 * back to 1, while the base class pauses and resumes the audio.
 */
using UnityEngine;
namespace NORTERIX
{
/*动画：播放目标物体的动画和背景音乐*/
public class AnimationModleSystem : SubSystem
{
    string bgm;
    Animator animator;

    public AnimationModleSystem(EVENT_TYPE t, Transform aim, string music) : base(t, aim, PanelType.AudioMenuPanel)
    {
        bgm = music;
        animator = aim.GetComponent<Animator>();
    }

    public override void Enter()
    {
        base.Enter();
        UISystem.Instance.ShowPanel(PanelType.TopPanel, true, true);
        animator.speed = 1;
        animator.SetTrigger("play");
        // PlayIntroduceSfx finds only sources registered here by name.
        AudioSystem.Instance.PreLoadSfx(bgm, aimObject.GetComponent<AudioSource>());
        AudioSystem.Instance.PlayIntroduceSfx(bgm, true);
    }

    public override void ReEnter()
    {
        base.ReEnter();
        animator.speed = 1;
    }

    public override void SystemPause()
    {
        base.SystemPause();
        animator.speed = 0;
    }
}
}
