/*
 * Shows one city entry: a title, a scrolling text body, a picture also used as the icon, and a
 * play/pause button for a narration clip. SetData fills the texts and takes the picture from the
 * shared sprite cache in UISystem, or loads it and lets HandleImage fill the images and cache it.
 * It then preloads the clip and resets the player to the paused state. PlayAudio, FinishAudio and
 * Hide keep isPlay, the button icons and the PlayerListener's enabled flag in step, and every
 * start or stop request reaches AudioSystem through the stored clip name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
namespace NORTERIX
{
    public class CityPanel : BasePanel
    {
        Text title;
        Text info;
        Text contentTitle;
        Image image;
        Image iconImage;
        Button playBtn;
        Transform playImage;
        Transform pauseImage;
        PlayerListener listener;

        AudioSource audio;
        string audioName;
        bool isPlay;

        public CityPanel(PanelType t, Transform trans) : base(t, trans)
        {  info = trans.Find("CityBar/Content").Find("Scroll View").Find("Viewport").Find("Content").GetComponent<Text>();
            contentTitle = trans.Find("CityBar/Content/Title").GetComponent<Text>();
            title = trans.Find("CityBar").Find("Systemplayer").Find("Title").GetComponent<Text>();
            image = trans.Find("CityBar").Find("Image").GetComponent<Image>();
            iconImage = trans.Find("CityBar/Systemplayer/Image").GetComponent<Image>();
            playBtn = trans.Find("CityBar").Find("Systemplayer").Find("Button").GetComponent<Button>();
            playImage = playBtn.transform.Find("Play");
            pauseImage = playBtn.transform.Find("Pause");
            playBtn.onClick.AddListener(PlayAudio);
            audio = trans.Find("CityBar").Find("Systemplayer").GetComponent<AudioSource>();
            listener = trans.Find("CityBar").Find("Systemplayer").GetComponent<PlayerListener>();
            // The listener stays off until the first press of the play button, and FinishAudio and
            // Hide switch it off again.
            listener.enabled = false;
            SwitchToPlay(false);
        }

        public override void Show()
        {
            base.Show();
            // Halts whatever the source still holds from before, so a reopened panel starts
            // silent.
            audio.Stop();
            UISystem.Instance.ShowPanel(PanelType.TopPanel, true, true);
        }

        public void SetData(string t, string i, string name, string texture)
        {
            info.text = i;
            title.text = t;
            contentTitle.text = t;
            string prefix = CloudRecoEventHandler.Instance.currentMetadata.prefix;
            // Sprites are cached by texture name across uses; only a miss starts a load, and its
            // callback both fills the images and adds the cache entry.
            if (!UISystem.Instance.foodSpriteMap.ContainsKey(texture))
            {
                ResourceSystem.Instance.LoadLocalAssetSync<Texture2D>(prefix + "_image", texture, HandleImage);
            }
            else
            {
                image.sprite = UISystem.Instance.foodSpriteMap[texture];
                iconImage.sprite = UISystem.Instance.foodSpriteMap[texture];
            }

            audioName = name;
            // Clearing first means the source holds no clip from the previous entry while the new
            // one is preloaded into it.
            audio.clip = null;
            AudioSystem.Instance.PreLoadSfx(audioName, audio);
            SetPlayState(false);
            listener.ReturnToZero();
        }

        void HandleImage(Texture2D texture)
        {
            // The rect spans the whole texture, and pivot (0,0) anchors the sprite at its
            // bottom-left corner.
            Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            image.sprite = sp;
            iconImage.sprite = sp;
            UISystem.Instance.foodSpriteMap[texture.name] = sp;
        }

        public void SetPlayState(bool play)
        {
            isPlay = play;
            SwitchToPlay(play);
        }

        public void PlayAudio()
        {
            listener.enabled = true;
            // Each press flips the state, so one button both starts and pauses, and AudioSystem
            // receives the new state together with the clip name.
            isPlay = !isPlay;
            SwitchToPlay(isPlay);
            AudioSystem.Instance.PlayIntroduceSfx(audioName, isPlay);
        }

        public void FinishAudio()
        {
            isPlay = false;
            SwitchToPlay(false);
            listener.enabled = false;
        }

        public void SwitchToPlay(bool play)
        {
            playImage.gameObject.SetActive(!play);
            pauseImage.gameObject.SetActive(play);
        }

        public override void Hide()
        {
            isPlay = false;
            // Skips the stop request when the panel hides before SetData has ever given it a clip
            // name.
            if (!string.IsNullOrEmpty(audioName))
            {
                AudioSystem.Instance.PlayIntroduceSfx(audioName, isPlay);
            }
            listener.enabled = false;
            base.Hide();
        }
    }
}
