/*
 * Runs the home screen as a scene View, driven by Unity's Awake and OnEnable. It shows a loading
 * slider until preloading finishes, then the home buttons. Controller messages drive it:
 * PreloadProgress moves the slider, PreloadComplete swaps in the buttons and calls OnPlayClick at
 * once, and ShowHomePage turns the object on or off. Sound and music each have a pair of buttons,
 * exactly one of which is visible. A click flips the SoundManager setting and swaps the pair, and
 * Refresh on enable syncs the pairs with the stored settings.
 */
using FruitGarden;
using UnityEngine;
using UnityEngine.UI;

namespace PribeZa.UI
{
	public class LoginPage : View 
	{
        private GameObject m_Buttons;
        private GameObject m_LoadingBar;
        private Slider slider;

        //Sound
        private bool haveSound = false;
        private bool haveMusic = false;
        private Button btn_sound;
        private Button btn_music;
        private Button btn_rank;
        private Button btn_sound_mute;
        private Button btn_music_mute;

        //ad
        private bool beInit = false;
        private Button btn_more;
        private bool clickedMore = false;

        string[] m_MessageList = new string[]
        {
            "PreloadProgress",
            "PreloadComplete",
            "ShowHomePage"
        };

        private void Awake()
        {
            m_Buttons = transform.Find("Buttons").gameObject;
            m_LoadingBar = transform.Find("LoadingBar").gameObject;
            m_Buttons.SetActive(false);
            // Buttons stay hidden behind the loading bar until the PreloadComplete message.
            m_LoadingBar.SetActive(true);

            haveSound = SoundManager.CanPlaySoundEffect();
            haveMusic = SoundManager.CanPlayBackSound();
            slider = m_LoadingBar.transform.Find("slider").GetComponent<Slider>();
            slider.value = 0;

            Button button_play = m_Buttons.transform.Find("Button-Play").GetComponent<Button>();
            button_play.onClick.AddListener(OnPlayClick);
            
            btn_more = m_Buttons.transform.Find("Button-More").GetComponent<Button>();
            btn_more.onClick.AddListener(OnMoreClick);

            btn_sound = m_Buttons.transform.Find("Button-Sound").GetComponent<Button>();
            btn_sound.onClick.AddListener(OnSoundClick);

            btn_music = m_Buttons.transform.Find("Button-Music").GetComponent<Button>();
            btn_music.onClick.AddListener(OnMusicClick);

            btn_sound_mute = m_Buttons.transform.Find("Button-Sound-mute").GetComponent<Button>();
            btn_sound_mute.onClick.AddListener(OnSoundMuteClick);

            btn_music_mute = m_Buttons.transform.Find("Button-Music-mute").GetComponent<Button>();
            btn_music_mute.onClick.AddListener(OnMusicMuteClick);

            btn_rank = m_Buttons.transform.Find("Button-Rank").GetComponent<Button>();
            btn_rank.onClick.AddListener(OnRankClick);

            // Registration comes last in Awake, after every reference OnMessage uses has been
            // found.
            Controller.Instance.RegisterViewCommand(this, m_MessageList);
        }

        public override void OnMessage(IMessage message)
        {
            switch (message.Name)
            {
                case "PreloadProgress":
                    // Body must be a boxed float, or the cast throws; the value goes straight to
                    // the slider, whose range is set on the component.
                    float progress = (float)message.Body;
                    slider.value = progress;
                    break;
                case "PreloadComplete":
                    beInit = true;
                    m_Buttons.SetActive(true);
                    m_LoadingBar.SetActive(false);
                    // The more button shows when the ad state reports more content, or always in
                    // the editor.
                    if (ADState.hasMore() || Application.isEditor)
                    {
                        btn_more.gameObject.SetActive(true);
                    }
                    else
                    {
                        btn_more.gameObject.SetActive(false);
                    }

                    if (SoundManager.CanPlaySoundEffect())
                    {
                        btn_sound.gameObject.SetActive(true);
                        btn_sound_mute.gameObject.SetActive(false);
                    }
                    else
                    {
                        btn_sound.gameObject.SetActive(false);
                        btn_sound_mute.gameObject.SetActive(true);
                    }
                    if (SoundManager.CanPlayBackSound())
                    {
                        btn_music.gameObject.SetActive(true);
                        btn_music_mute.gameObject.SetActive(false);
                    }
                    else
                    {
                        btn_music.gameObject.SetActive(false);
                        btn_music_mute.gameObject.SetActive(true);
                    }
                    // Right after the buttons are laid out, play is triggered automatically, and
                    // that hides this object.
                    OnPlayClick();
                    break;
                case "ShowHomePage":
                    bool isActive = (bool)message.Body;
                    // Turning the object back on runs OnEnable, which resets the game state and
                    // refreshes the buttons.
                    gameObject.SetActive(isActive);
                    break;
            }
        }

        /// <summary>
        /// Awake runs before the first OnEnable, so the button references are already set when
        /// Refresh reads them.
        /// </summary>
        private void OnEnable()
        {
            FruitGarden.LevelManager.Instance.GameState = GameState.HOME_PAGE;
            Refresh();
        }

        private void OnPlayClick()
        {
            // When CheckFirstPlay is true, level 1 starts directly; otherwise the main page opens.
            // In both cases this screen is hidden.
            if (!InitScript.CheckFirstPlay())
            {
                TTUIPage.ShowPage<GameMainPage>();
                gameObject.SetActive(false);
            }
            else
            {
                AppFacade.Instance.SendMessageCommand("StartGame", 1);
                gameObject.SetActive(false);
            }
        }

        private void OnMoreClick()
        {
            SDKMgr.CallSDK(new MsgInfo((int) SDKType.ShowMore, null));
            clickedMore = true;
            // Hides the "Image" child of the more button after the first click.
            btn_more.transform.Find("Image").gameObject.SetActive(false);
            GlobalDelegate.OnButtonClick();
        }

        private void OnSoundClick()
        {
            SoundManager.SetSoundEffect(false);
            btn_sound.gameObject.SetActive(false);
            btn_sound_mute.gameObject.SetActive(true);
        }

        private void OnMusicClick()
        {
            SoundManager.SetPlayBackSound(false);
            btn_music.gameObject.SetActive(false);
            btn_music_mute.gameObject.SetActive(true);
        }

        private void OnSoundMuteClick()
        {
            SoundManager.SetSoundEffect(true);
            btn_sound.gameObject.SetActive(true);
            btn_sound_mute.gameObject.SetActive(false);
            GlobalDelegate.OnButtonClick();
        }

        private void OnMusicMuteClick()
        {
            SoundManager.SetPlayBackSound(true);
            btn_music.gameObject.SetActive(true);
            btn_music_mute.gameObject.SetActive(false);
            // Turning music back on also restarts the menu track.
            SoundManager.PlayBacksound("Sounds/music_menu", true, true);
            GlobalDelegate.OnButtonClick();
        }

        private void OnRankClick()
        {
            GlobalDelegate.OnButtonClick();
            SDKData data = new SDKData();
            data.ID = (int)SDKType.ShowRankPanel;
            // The rank panel gets the current level minus one; for example, current level 12 sends
            // 11.
            data.intValue = InitScript.GetCurrentLevel() - 1;
            SDKMgr.CallSDK(new MsgInfo(data.ID, data));
            SDKMgr.CallSDK((int)SDKType.UploadScore);
        }

        public void Refresh()
        {
            // This check can only turn the more button on; it never hides it.
            if (beInit && ADState.hasMore())
            {
                btn_more.gameObject.SetActive(true);
            }

            // Each pair is set from one setting value, so exactly one button of the pair is
            // visible.
            bool haveSoundEffect = SoundManager.CanPlaySoundEffect();
            btn_sound.gameObject.SetActive(haveSoundEffect);
            btn_sound_mute.gameObject.SetActive(!haveSoundEffect);

            bool havePlayback = SoundManager.CanPlayBackSound();
            btn_music.gameObject.SetActive(havePlayback);
            btn_music_mute.gameObject.SetActive(!havePlayback);
        }
	}
}
