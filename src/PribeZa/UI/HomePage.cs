/*
 * The home screen: it shows a loading bar until preloading finishes, then swaps to the menu
 * buttons. Preload progress and completion arrive as messages. "ShowHomePage" turns the whole
 * object on or off, and turning it on runs OnEnable to set the game state and bring the buttons
 * back in line. Sound and music each have a pair of buttons, one for on and one for muted; the
 * handlers and Refresh keep exactly one of each pair visible, matching SoundManager's setting.
 * Play hands over to the level-select page or, on a first play, starts the game directly.
 */
using FruitGarden;
using UnityEngine;
using UnityEngine.UI;
namespace PribeZa.UI
{
    public class HomePage : View
    {
        private GameObject m_Buttons;
        private GameObject m_LoadingBar;

        private Slider slider;

        private bool haveSound;
        private bool haveMusic;

        /// <summary>
        /// Set once preloading completes. Until then, Refresh leaves the more button alone.
        /// </summary>
        bool beInit;

        bool clickedMore;

        Button btn_more;
        Button btn_sound;
        Button btn_music;
        Button btn_rank;

        Button btn_sound_mute;
        Button btn_music_mute;
        protected string[] m_MessageList = { "PreloadProgress", "PreloadComplete", "ShowHomePage" };

        public HomePage()
        {
        }

        void Awake()
        {
            m_Buttons = transform.Find("Buttons").gameObject;
            m_LoadingBar = transform.Find("LoadingBar").gameObject;
            // The buttons stay hidden until "PreloadComplete".
            m_Buttons.SetActive(false);
            m_LoadingBar.SetActive(true);

            haveSound = SoundManager.CanPlaySoundEffect();
            haveMusic = SoundManager.CanPlayBackSound();

            slider = m_LoadingBar.transform.Find("slider").GetComponent<Slider>();
            slider.value = 0;

            m_Buttons.transform.Find("Button-Play").GetComponent<Button>().onClick.AddListener(OnPlayClick);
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


            Controller.Instance.RegisterViewCommand(this, m_MessageList);
        }

        public override void OnMessage(IMessage message)
        {
            switch (message.Name)
            {
                case "PreloadProgress":
                    // The body is a boxed float. It is unboxed and written straight into the
                    // slider.
                    float loadedValue = (float)message.Body;
                    slider.value = loadedValue;
                    break;
                case "PreloadComplete":
                    beInit = true;
                    m_Buttons.SetActive(true);
                    m_LoadingBar.SetActive(false);
                    // In the editor the more button is shown whatever ADState reports.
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
                    break;
                case "ShowHomePage":
                    bool isShow = (bool)message.Body;
                    // Turning the object on runs OnEnable, which resets the game state and
                    // refreshes the buttons.
                    gameObject.SetActive(isShow);
                    break;
            }
        }

        void OnEnable()
        {
            // Marks the home screen as current each time the object is turned on, including after
            // "ShowHomePage" with true.
            LevelManager.Instance.GameState = GameState.HOME_PAGE;
            Refresh();
        }

        void OnPlayClick()
        {
            GlobalDelegate.OnButtonClick();
            // On first play the level list is skipped and "StartGame" is sent with 1 as its body.
            // Either way the home screen is hidden.
            if (!InitScript.CheckFirstPlay())
            {
                TTUIPage.ShowPage<GameLevelPage>();
                gameObject.SetActive(false);
            }
            else
            {
                AppFacade.Instance.SendMessageCommand("StartGame", 1);
                gameObject.SetActive(false);
            }
        }

        void OnMoreClick()
        {
            SDKMgr.CallSDK(new MsgInfo(SDKMsgID.ShowMore, null));
            clickedMore = true;
            // Hides the more button's "Image" child after a tap.
            btn_more.transform.Find("Image").gameObject.SetActive(false);
            GlobalDelegate.OnButtonClick();
        }
        void OnSoundClick()
        {
            SoundManager.SetSoundEffect(false);
            btn_sound.gameObject.SetActive(false);
            btn_sound_mute.gameObject.SetActive(true);
        }

        void OnMusicClick()
        {
            SoundManager.SetPlayBackSound(false);
            btn_music.gameObject.SetActive(false);
            btn_music_mute.gameObject.SetActive(true);
        }

        void OnSoundMuteClick()
        {
            SoundManager.SetSoundEffect(true);
            btn_sound.gameObject.SetActive(true);
            btn_sound_mute.gameObject.SetActive(false);
            GlobalDelegate.OnButtonClick();
        }

        void OnMusicMuteClick()
        {
            SoundManager.SetPlayBackSound(true);
            btn_music.gameObject.SetActive(true);
            btn_music_mute.gameObject.SetActive(false);
            // Turning music back on also starts the menu track straight away.
            SoundManager.PlayBacksound("Sounds/music_menu", true, true);
            GlobalDelegate.OnButtonClick();
        }

        void OnRankClick()
        {
            GlobalDelegate.OnButtonClick();
            SDKData data = new SDKData();
            data.ID = SDKMsgID.Score;
            // The score reported is one below the current level, so a player on level 12 submits
            // 11.
            data.intValue = InitScript.GetCurrentLevel() - 1;
            SDKMgr.CallSDK(new MsgInfo(data.ID, data));

            SDKMgr.CallSDK(SDKMsgID.ShowRank);
        }

        public void Refresh()
        {
            if (beInit)
            {
                // Refresh only ever shows the more button, and only after preloading. The editor
                // override is applied in "PreloadComplete" alone.
                if (ADState.hasMore())
                {
                    btn_more.gameObject.SetActive(true);
                }
            }
            // SoundManager is read again here rather than the cached haveSound and haveMusic, so
            // changes made elsewhere show up.
            bool value = SoundManager.CanPlaySoundEffect();
            btn_sound.gameObject.SetActive(value);
            btn_sound_mute.gameObject.SetActive(!value);
            bool bValue = SoundManager.CanPlayBackSound();
            btn_music.gameObject.SetActive(bValue);
            btn_music_mute.gameObject.SetActive(!bValue);
        }
    }
}
